/*
 * Regroups isothermal frequency sweeps into per-frequency series. When several sweeps share the
 * same set of frequencies, the transformation builds one output file for them, with one zone per
 * frequency, and appends the i-th point of every such sweep to zone i. A sweep qualifies only
 * through IsIsoThermFrequencySweepData, which also yields its frequencies rounded to five
 * decimals. Sweeps are grouped by those rounded sets through FrequencySweepComparer. CanTransform
 * uses the same test and grouping and reports true only when two sweeps fall into one group. In
 * Transform, sweeps whose frequency sets differ produce separate output files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using Properties = CalroVex.CommonComponents.RheologyGeneral.Properties;


namespace CalroVex.Rheology.Common.RheologyGeneral.Analysis
{
	public sealed class RearrangeFreqSweepsToTempRamps : ResultsTransformation
	{
	    public override string TransformationName => Properties.Resources.TransformationNameToTemperatureRamp;
	    public override string FileNameModifier => Properties.Resources.FileNameModifierToTemperatureRamp;

	    [System.ComponentModel.Localizable(false)]
	    public override string Type => "RearrangeFreqSweepsToTempRampsTransformation";

	    public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(true, ResultsDocDefaultViewType.RheologyTransient);

	    public override bool CanTransform(List<IResultsFile> results)
	    {
	        // Only a single results file is accepted, and its steps are then checked as a whole.
	        if (results == null || results.Count != 1)
	            return false;

	        return CanTransform(results[0].Select(x => x.Matrix));
	    }

	    public override bool CanTransform(IResultsFile results, List<int> stepIndices)
	    {
	        // Each entry of stepIndices is used as an index into the file's steps, and only those
	        // steps' matrices are checked.
	        return CanTransform(stepIndices.Select(x => results[x].Matrix));
	    }

	    public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
	    {
	        baseFileIndex = 0;
	        // Every file is transformed over all of its steps and the outputs are concatenated;
	        // each per-file base index is discarded and the combined base index stays 0.
	        return results.SelectMany(x => Transform(x, Enumerable.Range(0, x.Count).ToList(), out _)).ToList();
	    }

	    public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
	    {
	        baseFileIndex = 0;
            List<IResultsFile> transformedResults = new List<IResultsFile>();

            // index is the transformed result's index in transformedResults
            Dictionary<IEnumerable<Double>, int> frequenciesDictionary = new Dictionary<IEnumerable<double>, int>(new FrequencySweepComparer());

            foreach (var matrix in stepIndices.Select(x=>results[x].Matrix))
            {
                // Steps that are not isothermal frequency sweeps are skipped and contribute
                // nothing to any output file.
                if (!IsIsoThermFrequencySweepData(matrix, out var roundedFrequencies))
                    continue;

                var wavelengths = matrix.GetVariables();
                IResultsFile transformedFile;
                // A sweep whose rounded frequencies match an earlier one, within the comparer's
                // tolerance, reuses that sweep's output file so its points land in the same zones.
                if (frequenciesDictionary.ContainsKey(roundedFrequencies))
                {
                    transformedFile = transformedResults[frequenciesDictionary[roundedFrequencies]];
                }
                else
                {
                    // A new frequency set gets its own file, cloned from the source and emptied
                    // with ClearData, and the set is keyed to that file's position in
                    // transformedResults.
                    transformedFile = (IResultsFile)results.Clone();
                    transformedFile.ClearData();
                    transformedResults.Add(transformedFile);
                    frequenciesDictionary.Add(roundedFrequencies, transformedResults.Count-1);

                    using (Transaction.On(transformedFile))
                    {
                        foreach (var roundedFrequency in roundedFrequencies)
                        {
                            var zone = transformedFile.AddZone(ProcedureType.Oscillation,
                                AddDefaultVariables.Default); // no point, just zone
                            // Zone scalars come only from the sweep that first produced this
                            // frequency set; later sweeps in the group add points but leave these
                            // scalars as they are.
                            zone.ScalarPool.CopyFrom(matrix.Zone.ScalarPool);

                            ResultsMatrix zoneMatrix = zone.Matrix;
                            // Each zone receives every variable of the sweep with the same storage
                            // type, so CopyPointFrom below finds a matching column for each copied
                            // variable.
                            foreach (var wavelength in wavelengths)
                            {
                                zoneMatrix.AddVariable(wavelength, matrix.GetColumnStorageType(wavelength));
                            }

                            zone.Matrix.CalculatorActive = false;

                            // For a frequency of 6.28319, the G3 format puts 6.28 into the zone
                            // name.
                            zone.Name = string.Format(Properties.Resources.ZoneNameTemplateRearrangeFreqSweepToTempSweep,
                                roundedFrequency.ToString("G3")); // The frequency used in the name - that will be temperature in temp ramp

                        }
                    }
                }

                // Each data point in a frequency sweep is added to a different zone
                int zonesCount = roundedFrequencies.Count();
                // Point i of the sweep goes to zone i, the zone made for the i-th rounded
                // frequency; for example, sweeps at 25, 30 and 35 degrees over frequencies 1, 10
                // and 100 leave zone 0 with three points, all at frequency 1, one per temperature.
                for (var i = 0; i < zonesCount; i++)
                {
                    var zoneMatrix = transformedFile[i].Matrix;
                    // The target index is read before AddPoint, so it names the point being
                    // appended.
                    var index = zoneMatrix.PointCount;
                    zoneMatrix.AddPoint();

                    zoneMatrix.CopyPointFrom(matrix, i, index, wavelengths);
                }

                // BackupPoints is called over each zone's full point range after every sweep, so
                // the range grows by one point for each merged sweep.
                foreach (var resultsZone in transformedFile)
                {
                    resultsZone.BackupPoints(0, resultsZone.Matrix.PointCount);
                }
            }

            return transformedResults;
        }

        private bool CanTransform(IEnumerable<ResultsMatrix> results)
        {
            // Holds the rounded frequency sets seen so far, compared with the same tolerance that
            // Transform uses.
            HashSet<IEnumerable<Double>> frequencies = new HashSet<IEnumerable<double>>(new FrequencySweepComparer());

            foreach (var matrix in results)
            {
                if (!IsIsoThermFrequencySweepData(matrix, out var roundedFrequencies))
                    continue;
                
                // A second sweep with a matching frequency set is enough to return true; a lone
                // sweep, or sweeps that all have different sets, gives false.
                if (frequencies.Contains(roundedFrequencies))
                    return true;
                
                frequencies.Add(roundedFrequencies);
            }

            return false;
        }

        // For Equality comparing Frequency Sweep data sets. Since values are floating point, slight differences
        // between values are acceptable with some tolerance
        private class FrequencySweepComparer : IEqualityComparer<IEnumerable<double>>
        {
            private const double MaxDifference = 0.00001;

            /// <summary>
            /// Sequences of different length never match; otherwise the values are compared
            /// pairwise, so 1.0 and 1.000004 match while 1.0 and 1.00002 do not.
            /// </summary>
            public bool Equals(IEnumerable<double> x, IEnumerable<double> y)
            {
                if (ReferenceEquals(x, y))
                    return true;
                if (x == null || y == null) 
                    return false;
                    
                if(x.Count() != y.Count())
                    return false;

                return !x.Zip(y, (valX, ValY) => Math.Abs(valX - ValY)).Any(difference => difference > MaxDifference);
            }

            public int GetHashCode(IEnumerable<double> obj)
            {
                if (obj == null) return 0;

                unchecked
                {
                    const int seedPrime = 17;
                    const int hashPrime = 23;

                    // A sequence of two values hashes as 17*23+1 = 392, then 392*23+1 = 9017;
                    // unchecked lets long sequences wrap around instead of throwing.
                    var result = seedPrime;
                    foreach (var val in obj)
                    {
                        // Values are not hashed because Equals accepts a tolerance; only the
                        // number of values contributes, so tolerance-equal sets share a hash.
                        result = result * hashPrime + 1;
                    }

                    return result;
                }
            }
        }

	    private bool IsIsoThermFrequencySweepData(ResultsMatrix matrix, out IEnumerable<double> roundedFrequencies)
	    {
	        // A matrix is accepted only with at least two points and both an angular frequency and
	        // a temperature column; on rejection roundedFrequencies is null.
	        var rows = matrix.PointCount;
	        if (rows < 2 
	            || !matrix.ContainsVariable(VariableConstants.AngularFrequency)
	            || !matrix.ContainsVariable(VariableConstants.Temperature))
	        {
	            roundedFrequencies = null;
	            return false;
	        }

	        var temperatures = matrix.GetDoubles(VariableConstants.Temperature, 0, rows);
	        // The frequencies are rounded to five decimals and materialized with ToArray, so the
	        // sequence used as a dictionary or set key stays fixed and is cheap to enumerate
	        // again.
	        roundedFrequencies = matrix.GetDoubles(VariableConstants.AngularFrequency, 0, rows)
	            .Select(x => Math.Round(x, 5)).ToArray();

	        // A sweep whose frequencies are all equal after rounding, for example every point at
	        // 10, is rejected.
	        if (roundedFrequencies.Max() == roundedFrequencies.Min()) // Different frequencies is necessary
	            return false;

	        var isOscillationChannelFrequencySweep = IsOscillationFrequencySweepZone(matrix);

	        // The temperature spread must be strictly below TemperatureChangeTolerance, so points
	        // from 25.0 to 25.9 pass and points from 25.0 to 26.0 fail; a zone recognised as a
	        // frequency sweep passes whatever its temperatures.
	        return (isOscillationChannelFrequencySweep || (temperatures.Max() - temperatures.Min() < TemperatureChangeTolerance))
	               || temperatures.All(x=>double.IsNaN(x)); // Either Frequency Sweep ProcedureType, or all the temperatures changes with in a +/- 0.5* TemperatureChangeTolerance 

	    }

        /// <summary>
        /// Returns true for ProcedureTypes FrequencySweep, MultiJobFreqSweep(rearranged) and HR FrequencySweep
        /// </summary>
        private bool IsOscillationFrequencySweepZone(ResultsMatrix matrix)
        {
            var resultsZone = matrix.Zone;
            // A matrix without a zone has no procedure type to check and is treated as not a sweep
            // zone.
            if (resultsZone == null)
                return false;

            var procedureType = resultsZone.ProcedureType;
            if(procedureType == ProcedureType.Oscillation)
            {
                // RampType is cast to the ramp enum that matches the procedure type; any other
                // procedure type returns false without reading it.
                var rampType = (OscillationRampType) resultsZone.RampType;
                return rampType == OscillationRampType.Frequency ||
                       rampType == OscillationRampType.Multiwave ||
                       rampType == OscillationRampType.HRFreqSweep;
            }

            if(procedureType == ProcedureType.OrthogonalOscillation)
            {
                var rampType = (OrthogonalOscRampType)resultsZone.RampType;
                return rampType == OrthogonalOscRampType.OSPFreqSwp ||
                       rampType == OrthogonalOscRampType.OSPFreqSwpRot;
            }

            return false;
        }
        /// <summary>
        /// Temperature spread below which a sweep counts as isothermal, compared with a strict
        /// less-than.
        /// </summary>
        private const double TemperatureChangeTolerance = 1;
    }
}
