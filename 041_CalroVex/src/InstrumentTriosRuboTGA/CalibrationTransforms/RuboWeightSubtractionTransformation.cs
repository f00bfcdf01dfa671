/*
 * Builds one buoyancy-compensated file from two weight runs. CanTransform accepts exactly two
 * non-empty ResultsFileRuboTGA files, at least one of them a UserDef8 test. Transform takes the
 * file with the higher mean weight as the base and clones it. It then pairs the clone's RUN1 zones
 * with the other file's RUN1 zones, which become RUN2, and reprocesses the signals using the
 * difference of the two stabilized weights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using ResultsFileRuboTGA = CalroVex.InstrumentTriosJalraRix.ResultsFileJalraRix;

namespace CalroVex.InstrumentTriosRuboTGA.CalibrationTransforms;

public class RuboWeightSubtractionTransformation : ResultsTransformation
{
	[Localizable(false)]
	public override string Type => "RuboWeightSubtractionTransformation";

	public override string FileNameModifier => "-weight";

	public override string TransformationName => "Weight subtraction transformation";

	/// <summary>
	/// The single-file overloads always refuse, so only the two-file list can be transformed.
	/// </summary>
	protected override bool CanTransform(IResultsFile results, int index)
	{
		return false;
	}

	public override bool CanTransform(IResultsFile results, List<int> stepIndices)
	{
		return false;
	}

	/// <summary>
	/// Example: two non-empty ResultsFileRuboTGA files, one of type UserDef8, give true. Replacing
	/// one with an empty file, a file of another type, or a file that is not UserDef8 when neither
	/// is gives false. Three files give false without inspecting them.
	/// </summary>
	public override bool CanTransform(List<IResultsFile> results)
	{
		bool result = false;
		if (results.Count == 2)
		{
			result = true;
			bool flag = false;
			foreach (IResultsFile resultsFile in results)
			{
				if (resultsFile.Count == 0)
				{
					result = false;
					continue;
				}
				if (resultsFile is ResultsFileRuboTGA resultsFileRuboTGA)
				{
					if (resultsFileRuboTGA.ProcedurePreamble.Test_TestType == MercuryProcedureType.UserDef8)
					{
						flag = true;
					}
					continue;
				}
				result = false;
			}
			if (!flag)
			{
				result = false;
			}
		}
		return result;
	}

	public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
	{
		// Stays -1 with an empty list when CanTransform refuses.
		baseFileIndex = -1;
		List<IResultsFile> list = new List<IResultsFile>();
		if (CanTransform(results))
		{
			// FindSampleRun returns 0 or 1, so 1 - baseFileIndex below always names the other
			// file.
			baseFileIndex = FindSampleRun(results);
			object obj = ((ICloneable)results[baseFileIndex]).Clone() as ResultsFileRuboTGA;
			if (obj is ResultsFileRuboTGA resultsFileRuboTGA)
			{
				list.Add(resultsFileRuboTGA);
				resultsFileRuboTGA.PreBuoyancyCorrectionFindRuns(out var runs);
				(results[1 - baseFileIndex] as ResultsFileRuboTGA).PreBuoyancyCorrectionFindRuns(out var runs2);
				Dictionary<string, List<IResultsZone>> dictionary = new Dictionary<string, List<IResultsZone>>();
				// Only the RUN1 zones of each file are used; the base file supplies RUN1 and the
				// other file's RUN1 becomes RUN2.
				dictionary["RUN1"] = runs["RUN1"];
				dictionary["RUN2"] = runs2["RUN1"];
				// Both buoyancy flags are cleared on the clone before
				// ProcessBuoyancyCompensatedSignals runs.
				resultsFileRuboTGA.BuoyancyCorrectionApplied = false;
				resultsFileRuboTGA.BuoyancySecondaryCorrectionApplied = false;
				// Stabilized weights are scaled by 1E-06 before subtracting. For example, 1500000
				// and 500000 become 1.5 and 0.5, giving a rod_weight of 1.0.
				double baseRunWeight = ((SuperValue)((IHasScalars)results[baseFileIndex]).ScalarPool[ThermalScalarIds.RunStabilizedWeightE]).GetFloat() * 1E-06;
				double otherRunWeight = ((SuperValue)((IHasScalars)results[1 - baseFileIndex]).ScalarPool[ThermalScalarIds.RunStabilizedWeightE]).GetFloat() * 1E-06;
				double rod_weight = baseRunWeight - otherRunWeight;
				resultsFileRuboTGA.ProcessBuoyancyCompensatedSignals(dictionary, rod_weight);
			}
		}
		return list;
	}

	public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.GraphView);

	/// <summary>
	/// Averages the non-NaN Weight points over every segment of each of the first two files and
	/// returns the index of the larger mean.
	/// </summary>
	private int FindSampleRun(List<IResultsFile> results)
	{
		List<double> meanWeights = new List<double>();
		for (int i = 0; i <= 1; i++)
		{
			double weightSum = 0.0;
			int validPointCount = 0;
			for (int j = 0; j < results[i].Count; j++)
			{
				ResultsMatrix matrix = results[i][j].Matrix;
				int pointCount = matrix.PointCount;
				if (pointCount > 0 && matrix.ContainsVariable(ThermalVariableConstants.Weight))
				{
					double[] weights = matrix.GetDoubles(ThermalVariableConstants.Weight, 0, pointCount, true);
					for (int pointIndex = 0; pointIndex < weights.Length; pointIndex++)
					{
						if (!double.IsNaN(weights[pointIndex]))
						{
							weightSum += weights[pointIndex];
							validPointCount++;
						}
					}
				}
			}
			// A file with no valid weight points gives 0/0 here, which is NaN.
			meanWeights.Add(weightSum / (double)validPointCount);
		}
		// On a tie, IndexOf finds file 0 first. Example: means of 12.0 and 4.0 give 0.
		return meanWeights.IndexOf(meanWeights.Max());
	}
}
