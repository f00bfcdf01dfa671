/*
 * Computes frequency content of signals held in a ResultsMatrix. Transform runs a direct discrete
 * Fourier transform of one variable over a point range and returns scaled complex coefficients.
 * OrcheCrossCorrelation builds a NaN-free TAMatrix of time and two variables, can remove slow
 * drift, then slides a one-cycle sine/cosine window along the rows. For each window it writes
 * magnitudes, phases, phase shift, magnitude ratio or ratio vector components back into the source
 * matrix, at the row's original index.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
	public class DFT
	{
		public Complex[] Transform(ResultsMatrix matrix, Guid variable, int startPoint, int endPoint, int harmonics, int cycleCount, bool harmonicsOnly)
		{
			// A value of -1 for startPoint or endPoint selects the first or last point of the
			// matrix.
			if (startPoint == -1)
			{
				startPoint = 0;
			}

			if (endPoint == -1)
			{
				endPoint = matrix.PointCount - 1;
			}

			int cyclesInZone = endPoint - startPoint + 1;

			// With harmonics 3 and cycleCount 5, harmonicsOnly gives 3 bins (5, 10 and 15 cycles
			// per window). Otherwise it gives 16 bins, numbered 0 to 15.
			int complexArraySize = harmonicsOnly ? harmonics : (harmonics * cycleCount + 1);

			Complex[] result = new Complex[complexArraySize];

			// Scales each sum by 2/N, so with 100 points in the zone every coefficient is
			// multiplied by 0.02.
			double multConstant = 2.0 / cyclesInZone;

			for (int i = 0; i < complexArraySize; i++)
			{
				result[i] = new Complex(0, 0);
				// Bin k uses the angle step -2πk/N. Because the step is negative, Imag accumulates
				// a negative sine term.
				double harmonicTerm = harmonicsOnly ? (-2.0 * Math.PI * ((i + 1) * cycleCount) / cyclesInZone) : (-2.0 * Math.PI * i / cyclesInZone);

				for (int j = 0; j < cyclesInZone; j++)
				{
					double value = matrix.GetDouble(variable, startPoint + j);

					result[i].Real += value * Math.Cos(j * harmonicTerm);
					result[i].Imag += value * Math.Sin(j * harmonicTerm);
				}

				result[i].Real *= multConstant;
				result[i].Imag *= multConstant;
			}

			return result;
		}

		public bool OrcheCrossCorrelation(ResultsMatrix matrix, int pointsPerCycle, float highPassFilter, Guid variable1, Guid variable2, bool calculateVectors, bool calculatePhaseAndMagnitude)
		{
			// Both early returns happen before any output variable is added to the matrix.
			if (!matrix.ContainsVariable(VariableConstants.ZoneTimeSeconds))
			{
				return false;
			}

			// Half a window plus one row, for example 33 for 64 points per cycle. The sliding loop
			// skips that many rows at each end, and the window for row i spans rows i-33 through
			// i+30.
			int extraRows = pointsPerCycle / 2 + 1;

			TAMatrix taMatrix = new TAMatrix(matrix, new List<Guid> { VariableConstants.ZoneTimeSeconds, variable1, variable2 }, false);
			taMatrix.RemoveNaN();


			if (taMatrix.RowCount <= extraRows * 2)
			{
				return false;
			}

			// Smooths a copy of both signal columns with a window of highPassFilter ×
			// pointsPerCycle, then subtracts it, leaving only the faster variation. The time
			// column is not changed.
			if (highPassFilter > 0.0)
			{
				TAMatrix taMatrixTemp = new TAMatrix(taMatrix);
				taMatrixTemp.FFTSmooth(1, (highPassFilter * pointsPerCycle));
				taMatrixTemp.FFTSmooth(2, (highPassFilter * pointsPerCycle));

				taMatrix.SubtractFromColumn(1, taMatrixTemp[1]);
				taMatrix.SubtractFromColumn(2, taMatrixTemp[2]);
			}

			TAVector cosine = new TAVector(pointsPerCycle);
			TAVector sine = new TAVector(pointsPerCycle);

			for (int i = 0; i < pointsPerCycle; i++)
			{
				double blackBoxSin = ((double)i / (double)pointsPerCycle) * 2.0 * System.Math.PI;
				sine[i] = System.Math.Sin(blackBoxSin);
				cosine[i] = (float)System.Math.Cos(blackBoxSin);
			}


			// The output variables are created before the loop so that SetValue has a column to
			// write to.
			if (calculatePhaseAndMagnitude)
			{
				if (!matrix.ContainsVariable(VariableConstants.DFTPhase1))
				{
					matrix.AddVariable(VariableConstants.DFTPhase1, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}

				if (!matrix.ContainsVariable(VariableConstants.DFTPhase2))
				{
					matrix.AddVariable(VariableConstants.DFTPhase2, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}

				if (!matrix.ContainsVariable(VariableConstants.DFTMagnitude1))
				{
					matrix.AddVariable(VariableConstants.DFTMagnitude1, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}

				if (!matrix.ContainsVariable(VariableConstants.DFTMagnitude2))
				{
					matrix.AddVariable(VariableConstants.DFTMagnitude2, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}

				if (!matrix.ContainsVariable(VariableConstants.DFTPhaseShift))
				{
					matrix.AddVariable(VariableConstants.DFTPhaseShift, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}
				if (!matrix.ContainsVariable(VariableConstants.DFTMagnitudeRatio))
				{
					matrix.AddVariable(VariableConstants.DFTMagnitudeRatio);
				}
			}

			if (calculateVectors)
			{
				if (!matrix.ContainsVariable(VariableConstants.DFTAPrime))
				{
					matrix.AddVariable(VariableConstants.DFTAPrime, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}

				if (!matrix.ContainsVariable(VariableConstants.DFTADoublePrime))
				{
					matrix.AddVariable(VariableConstants.DFTADoublePrime, CalroVex.CommonComponents.General.ValueStorageType.Double);
				}
			}

			double mult = 2.0 / (double)pointsPerCycle;


			for (int i = extraRows; i < (taMatrix.RowCount - extraRows); i++)
			{
				// RemoveNaN may have dropped rows, so results go to the row's index in the source
				// matrix, not its TAMatrix row.
				int index = taMatrix.GetOriginalIndex(i);

				double innerA1 = 0;
				double outerA1 = 0;
				double innerA2 = 0;
				double outerA2 = 0;

				// Orche cross correlation.
				for (int j = 0; j < pointsPerCycle; j++)
				{
					double value1 = taMatrix[(i - extraRows) + j, 1];

					outerA1 += value1 * sine[j];
					innerA1 += value1 * cosine[j];

					double value2 = taMatrix[(i - extraRows) + j, 2];

					outerA2 += value2 * sine[j];
					innerA2 += value2 * cosine[j];
				}

				// Phase and magnitudes from orche cross correlation constants.

				double magnitude1 = Math.Sqrt(outerA1 * outerA1 + innerA1 * innerA1);
				// Atan2 returns phases in (-π, π], so their difference falls within (-2π, 2π).
				double phase1 = Math.Atan2(outerA1, innerA1);

				double magnitude2 = Math.Sqrt(outerA2 * outerA2 + innerA2 * innerA2);
				double phase2 = Math.Atan2(outerA2, innerA2);

				if (calculatePhaseAndMagnitude)
				{
					matrix.SetValue(VariableConstants.DFTMagnitude1, index, mult * magnitude1);
					matrix.SetValue(VariableConstants.DFTMagnitude2, index, mult * magnitude2);
					matrix.SetValue(VariableConstants.DFTPhase1, index, phase1);
					matrix.SetValue(VariableConstants.DFTPhase2, index, phase2);
					// phase shift.
					double phaseTemp = phase1 - phase2;
					// Wraps the shift into [-π/2, 3π/2]. For example, -2.0 becomes about 4.28.
					if (phaseTemp < -Math.PI / 2.0)
					{
						phaseTemp += Math.PI * 2;
					}
					else if (phaseTemp > Math.PI * 1.5)
					{
						phaseTemp -= Math.PI * 2;
					}
					matrix.SetValue(VariableConstants.DFTPhaseShift, index, phaseTemp);
					// magnitude ratio.
					double magTemp = magnitude2 / magnitude1;
					matrix.SetValue(VariableConstants.DFTMagnitudeRatio, index, magTemp);
				}

				if (calculateVectors)
				{
					// The phase is not wrapped here, which is fine because cosine and sine repeat
					// every 2π.
					double phaseTemp = phase1 - phase2;
					double magTemp = magnitude2 / magnitude1;
					double xPrime = magTemp * Math.Cos(phaseTemp);
					double yPrime = magTemp * Math.Sin(phaseTemp);

					matrix.SetValue(VariableConstants.DFTAPrime, index, xPrime);
					matrix.SetValue(VariableConstants.DFTADoublePrime, index, yPrime);
				}

			}
			return true;
		}
	}
}
