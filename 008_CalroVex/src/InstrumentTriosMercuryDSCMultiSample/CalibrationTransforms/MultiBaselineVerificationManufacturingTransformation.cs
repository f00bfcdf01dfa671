namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Thermal.Mercury.InstrumentSupport;
    using Thermal.Mercury.Dsc.Model.InstrumentService;

    using CommonComponents.Analysis;
    using CommonComponents.ResultsHandler;
    using CommonComponents.Variables;
    using Mercury.General;
    using Utils;
    using ThermalCommon;
    using ThermalResources;
    using CommonComponents.ResultsHandler.InstrumentGeneral;

    /// <summary>
    /// Transformation class for a Baseline Verificattion D Manufacturing test
    /// </summary>
    public class MultiBaselineVerificationManufacturingTransformation : CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.BaselineVerificationManufacturingTransformation
    {
        /// <summary>
        /// Whether the transformation can be applied - always true if file is valid
        /// </summary>
        /// <param name="results">List of the results for the doc.</param>
        /// <returns>True if doc can be transformed, false if not.</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            bool isValid = false;

            // Only users at development level or above may run this. An empty results list, or a
            // lower user level, returns false.
            if (MainApp.App.UserLevel <= UserLevels.Development)
            {
                if (results.Count > 0)
                {
                    isValid = true;
                    foreach (var result in results)
                    {
                        // Any file that is not a Mercury results file rejects the whole set
                        // straight away.
                        if (result is not ResultsFileMercury file)
                        {
                            return false;
                        }

                        // Without a procedure preamble the test type cannot be checked, so the
                        // file is rejected.
                        if (file.ProcedurePreamble == null)
                        {
                            isValid = false;
                        }
                        else
                        {
                            var testType = file.ProcedurePreamble.Test_TestType;

                            // All DSCs have torsional calibration ranges
                            if (testType != MercuryProcedureType.Torsional_Calibrations 
                                && testType != MercuryProcedureType.DSC)
                            {
                                isValid = false;
                            }
                        }

                        // A run that is still in progress cannot be converted.
                        if (result.Doc.RunningState == RunningState.Running)
                        {
                            isValid = false;
                        }

                        foreach (IResultsZone zone in file)
                        {
                            // Files that already contain a baseline verification zone are not
                            // converted a second time.
                            if (zone.ProcedureType == ProcedureType.Dsc_BaselineVerification)
                            {
                                isValid = false;
                            }
                        }

                    }
                }
            }

            return isValid;

        }

        /// <summary>
        /// Results View Document Tab Type
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                return new ResultsDocDefaultViews(true, ResultsDocDefaultViewType.Report);
            }
        }
        /// <summary>
        /// Converts legacy Torsional calibration files to this type.
        /// </summary>
        /// <param name="results">List of results that make up the doc.</param>
        /// <param name="baseFileIndex">Index of the base results file in the results list.</param>
        /// <returns>An empty list - transform keeps all files</returns>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<IResultsFile> theResults = new List<IResultsFile>();
            baseFileIndex = 0;

            // dis-assemble the sub-files
            for (int i = 0; i < results.Count; i++)
            {
                IResultsFile manufacturingFile = results[i];
                // A file with a sensor location scalar other than 4 is treated as a
                // single-location file. It is transformed by itself and the loop ends, so any
                // later files in the list are not processed.
                if (manufacturingFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation) && manufacturingFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation) && manufacturingFile.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() != 4)
                {
                    //do single file transform
                    TransformIndividualFile(manufacturingFile);
                    
                    // Once its converted data is produced, the source document is closed.
                    manufacturingFile.Doc.Close();
                    // The returned list is always empty, because the transformed files are not
                    // passed back through this list.
                    return theResults;
                }

                // A combined file is split into one results file per sample location, and each
                // part is transformed on its own.
                foreach (IResultsFile inFile in SplitFile(manufacturingFile))
                {
                    TransformIndividualFile(inFile);
                }

                manufacturingFile.Doc.Close();
            }

            return theResults;
        }

        /// <summary>
        /// Creates a new 4-image results file for a given legacy mass file
        /// </summary>
        /// <param name="theResults">Input results file</param>
        /// <returns>Transformed results file</returns>
        private List<IResultsFile> TransformIntoNewFile(IResultsFile theResults)
        {
            ResultsFileMercuryDscMultiSample newFile = new ResultsFileMercuryDscMultiSample();

            List<IResultsFile> results = new List<IResultsFile>();
            results.Add(newFile);

            return results;
        }

        /// <summary>
        /// Calculates the mean heat flow over the last 100 points of the zone
        /// </summary>
        /// <param name="zone">Zone from which to calculate mean heat flow</param>
        /// <param name="location">sample sensor location</param>
        /// <returns>Mean heat flow over over the last 100 points of the zone</returns>
        protected double GetMeanHeatFlow(IResultsZone zone, SampleLocationEnum location)
        {
            // The window is the last 100 points, or the whole zone when it is shorter. For
            // example, 250 points gives start 150 and end 100, and 60 points gives start 0 and end
            // 60.
            int start = Math.Max(zone.Matrix.PointCount - 100, 0);
            int end = Math.Min(zone.Matrix.PointCount, 100);

            double heatFlowTotal = 0;

            int heatFlowNANs = 0;

            for (int i = 0; i < end; i++)

            {
                double value = zone.Matrix.GetDouble(VariableConstants.HeatFlow, start + i);
                if (!double.IsNaN(value))
                {
                    heatFlowTotal += value;
                }
                else
                    heatFlowNANs++;
            }

            double meanHeatFlow = double.NaN;
            // NaN values are left out of the mean. When every point is NaN, or the zone is empty,
            // the result stays NaN and nothing is divided by zero.
            if (heatFlowNANs < end)
                meanHeatFlow = heatFlowTotal / (end - heatFlowNANs);
            return meanHeatFlow;
        }

        /// <summary>
        /// Finds the data range of the middle points of the verification.
        /// </summary>
        /// <param name="file">Results file from which to find data range</param>
        /// <param name="location">sample sensor location</param>
        /// <param name="minAttained">Min heat flow</param>
        /// <param name="maxAttained">Max heat flow</param>
        protected void DoDataRange(IResultsFile file, SampleLocationEnum location, out double minAttained, out double maxAttained)
        {
            // find samllest cycle length:
            int minimumLength = 0;
            // Only the first sample location of each cycle is scanned, at zones 1, 4, 7 and so on
            // (1 + i * 3), so every cycle must have three zones. The shortest of those lengths
            // caps the read range, so each cycle is read over the same point count.
            for (int i = 0; i < _cycleCount; i++)
            {
                int actual = file[1 + i * 3].Matrix.PointCount;
                if (i == 0 || actual < minimumLength)
                {
                    minimumLength = actual;
                }
            }

            minAttained = double.PositiveInfinity;
            maxAttained = double.NegativeInfinity;
            for (int i = 0; i < _cycleCount; i++)
            {
                TAVector heatFlows = new TAVector(file[1 + i * 3].Matrix.GetDoubles(VariableConstants.HeatFlow, 0, minimumLength, true));
                TAVector times = new TAVector(file[1 + i * 3].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, minimumLength, true));


                // initialTime is taken from the first point of each cycle, so the 120-second
                // offset is measured per cycle.
                double initialTime = double.NaN;
                for (int j = 0; j < minimumLength; j++)
                {
                    double time = times[j];
                    if (j == 0)
                        initialTime = time;
                    // handles random data at start of experiment
                    if (time - initialTime > 120)
                    {
                        double heatFlow = heatFlows[j];
                        if (heatFlow > maxAttained)
                            maxAttained = heatFlow;
                        if (heatFlow < minAttained)
                            minAttained = heatFlow;
                    }


                }
            }

        }

        private List<IResultsFile> SplitFile(IResultsFile manufacturingFile)
        {

            //temporary document
            IDocumentManager documentManager = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).DocumentManager : null;
            List<Object> files = new List<Object> { manufacturingFile };
            // The split is delegated to the named splitter transformation, and each returned
            // document gives one results file. This step depends on the app being an IDocViewApp,
            // because otherwise documentManager is null.
            List<IAppDoc> docs = documentManager.Transform(files, "DscMultiSampleFileSplitterTransformation");
            List<IResultsFile> results = new();
            foreach (IAppDoc doc in docs)
            {
                results.Add(((IResultsDoc)doc).Results);
            }
            return results;
        }
    }
}
