/*
 * Computes a specific heat capacity curve from exactly three results files: a baseline run, a
 * sapphire run and a sample run, each classified by CpFileRun. CanTransform checks the file count,
 * a shared temperature range and a heating rate. The single-file and step-list overloads always
 * refuse, so only a selection of three files can be accepted. Transform classifies the runs and
 * fits heat flow and rate splines for each one. It then evaluates those splines at the sample
 * ramp's own temperatures to build one new analysis file with a temperature column and a heat
 * capacity column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Specific heat capacity from three DSC runs: an empty-pan baseline, a sapphire standard and
    /// the sample (see CpFileRun for how each run is recognised). Over the temperature range the
    /// three ramps share, Cp(sample) = Cp(sapphire) * (m sapphire / m sample) *
    /// ((HF sample - HF baseline) / rate sample) / ((HF sapphire - HF baseline) / rate sapphire).
    /// </summary>
    public class HeatCapacityThreeRunsTransformation : ThermalTransformBase
    {
        [Localizable(false)]
        public override string Type => "HeatCapacityThreeRunsTransformation";

        public override string FileNameModifier => Resources.FileNameModifierHeatCapacityThreeRun;

        public override string TransformationName => Resources.TransformationNameHeatCapacityThreeRun;

        protected override InstrumentGeneral.ProcedureType SourceProcType => InstrumentGeneral.ProcedureType.DSCStandard;

        /// <summary>
        /// The single-file and step-list checks always answer false; only the three-file overload
        /// below can accept input.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index) { return false; }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices) { return false; }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Exactly three files are required; null or any other count is refused before any runs
            // are built.
            if (results == null || results.Count != 3)
            {
                return false;
            }
            List<CpFileRun> runs = BuildRuns(results);
            // Both the shared range and a heating rate must be found; the out values are discarded
            // here, and Transform recomputes the range itself.
            return CpFileRun.GetTempRange(runs, out _, out _) && CpFileRun.GetHeatingRate(runs, out _);
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<IResultsFile> newResults = new List<IResultsFile>();
            // Reports which input the result is based on: the sample run's position once it is
            // found, otherwise 0.
            baseFileIndex = 0;

            List<CpFileRun> runs = BuildRuns(results);
            double minTemp, maxTemp;
            // Without a common temperature range, an empty list is returned rather than null.
            if (!CpFileRun.GetTempRange(runs, out minTemp, out maxTemp))
            {
                return newResults;
            }

            CpFileRun sample = null, sapphire = null, baseline = null;
            // Runs are matched by type, not by position; if two runs share a type, the later one
            // in the list is kept.
            for (int i = 0; i < runs.Count; i++)
            {
                switch (runs[i].RunType)
                {
                    case CpRunType.Sample:
                        sample = runs[i];
                        baseFileIndex = i;
                        break;
                    case CpRunType.Sapphire:
                        sapphire = runs[i];
                        break;
                    case CpRunType.Baseline:
                        baseline = runs[i];
                        break;
                }
            }

            CubicSpline sampleHeatFlow, sampleRate, sapphireHeatFlow, sapphireRate, baselineHeatFlow, baselineRate;
            // Each run yields a heat flow spline and a rate spline; if any of the three fits
            // fails, no file is produced.
            if (!sample.BuildSplineMatrix(out sampleHeatFlow, out sampleRate) ||
                !sapphire.BuildSplineMatrix(out sapphireHeatFlow, out sapphireRate) ||
                !baseline.BuildSplineMatrix(out baselineHeatFlow, out baselineRate))
            {
                return newResults;
            }

            ICpStandardEx standard = new CpSapphire();
            // Example: a sapphire mass of 20 and a sample mass of 10 give a ratio of 2. With a
            // sampleTerm of 0.15, a sapphireTerm of 0.3 and a standard Cp of 0.8 at that
            // temperature, the Cp below is 0.8 × 2 × 0.15 / 0.3 = 0.8.
            double massRatio = sapphire.SampleMass / sample.SampleMass;

            IResultsFile cpFile = new AnalysisResultsFile(true);
            IResultsZone cpZone = cpFile.AddZone(InstrumentGeneral.ProcedureType.Analysis, false, false, false, false);
            cpZone.RampType = (int)AnalysisRampType.HeatCap3Runs;
            cpZone.Name = TransformationName;
            ResultsMatrix cpMatrix = cpZone.Matrix;
            cpMatrix.AddVariable(VariableConstants.Temperature);
            cpMatrix.AddVariable(ThermalVariableConstants.DirectHeatCapacity);

            // The sample ramp's own temperatures, within the range all three runs cover, are the
            // points of the result.
            ResultsMatrix sampleMatrix = (sample.Results[sample.RampZoneInd] as IResultsZoneMain).Matrix;
            for (int i = 0; i < sampleMatrix.PointCount; i++)
            {
                double temp = sampleMatrix.GetDouble(VariableConstants.Temperature, i);
                // The bounds are inclusive; NaN temperatures and points outside the range are
                // dropped, so the result can hold fewer points than the sample ramp.
                if (double.IsNaN(temp) || temp < minTemp || temp > maxTemp)
                {
                    continue;
                }

                // The same baseline heat flow is subtracted from both the sample and the sapphire
                // signal, and each difference is then divided by its own interpolated rate.
                double baseHf = baselineHeatFlow.Interpolate(temp);
                double sampleTerm = (sampleHeatFlow.Interpolate(temp) - baseHf) / sampleRate.Interpolate(temp);
                double sapphireTerm = (sapphireHeatFlow.Interpolate(temp) - baseHf) / sapphireRate.Interpolate(temp);
                double cp = standard.Cp(temp) * massRatio * sampleTerm / sapphireTerm;

                // The point count read before AddPoint is the index the new point takes.
                int pointIndex = cpMatrix.PointCount;
                cpMatrix.AddPoint();
                cpMatrix.SetValue(VariableConstants.Temperature, pointIndex, temp);
                cpMatrix.SetValue(ThermalVariableConstants.DirectHeatCapacity, pointIndex, cp);
            }

            // At most one file is returned; its single zone carries the three-run ramp type and
            // the transformation's name.
            newResults.Add(cpFile);
            return newResults;
        }

        private static List<CpFileRun> BuildRuns(List<IResultsFile> results)
        {
            List<CpFileRun> runs = new List<CpFileRun>();
            foreach (IResultsFile rf in results)
            {
                runs.Add(new CpFileRun(rf));
            }
            return runs;
        }
    }
}
