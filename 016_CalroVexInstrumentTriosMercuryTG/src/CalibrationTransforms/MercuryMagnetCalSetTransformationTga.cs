using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.
CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.Utils;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms
{

    public class MercuryMagnetCalSetTransformationTga : TgaBaseTransformation
    {
        /// <summary>
        /// The file name appender used for all calibration files that are created
        /// </summary>
        public override string FileNameModifier => Resources.FileNameModifierTGAMagnetCalSet;

        /// <summary>
        /// Get the Type string
        /// </summary>
        [Localizable(false)]
        public override string Type => @"TGAMagnetCalSetTransformation";

        /// <summary>
        /// The Transformation Name
        /// </summary>
        public override string TransformationName => Resources.TransformationNameTGAMagnetCalSetZoneName;

        /// <summary>
        /// Check to see if this transformation can run on a specific results file 
        /// (in this case, magnet calibration data) 
        /// </summary>
        /// <param name="results">Results file inputted by user</param>
        /// <returns></returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // We need to be given 2 files - even the base TGA only supports 1
            if (results.Count != 2)
            {
                // Exactly one empty-pan run and one weighted-pan run are required. Transform reads
                // results[0] and results[1] without checking the count.
                return false;
            }

            // Checks to see if the instrument matches the supported one
            if (!base.CanTransform(results))
            {
                return false;
            }

            // Check to see if given zones match expectations
            // only required signals should exist and weight channel needs to be selected (chosen when reading results)
            foreach (IResultsFile file in results)
            {
                // We need a results file
                if (file == null || (file as ResultsFileMercury).TestObject == null)
                {
                    return false;
                }
                // Need to be given magnetcalset files
                if ((file as ResultsFileMercury).TestObject.TestType != MercuryProcedureType.CalibrationMagnet)
                {
                    return false;
                }

                // rfm is null whenever the cast failed. The earlier checks have already
                // dereferenced that same cast, so a non-Mercury file would throw before this line.
                var rfm = file as ResultsFileMercury;

                // 31 is a different type
                if (rfm != null && rfm.TestObject.Procedure.Segments.All(x=>x.Type != CalroVex.MercuryCommonTestService.Enums.SegmentType.Dyanmic31Point))
                {
                    return false;
                }
            }



            // All clear
            return true;
        }


        /// <summary>
        /// Required signals needed for transformation. This will be checked
        /// when the user chooses signal e.g. in export or manual analysis.
        /// If the signal is present and contains values it will be shown for return list to calling class.
        /// </summary>
        public List<Guid> RequiredSignals
        {
            get
            {
                // The order is y then x. The zones below add the variables in x/y order, and
                // nothing here relies on this list's order.
                return new List<Guid> { yVariable, xVariable };
            }
        }


        /// <summary>
        /// Must be overridden for Analysis and Calibration file creation transformations.
        /// </summary>
        /// <param name="file">the file to add summaries to</param>
        /// <param name="instrument">the current instrument</param>
        /// <returns>Whether or not the summary was added without exception</returns>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var b = instrument.CreateSpecificCalSummary(Thermal.Mercury.InstrumentSupport.CalibrationTypes.Magnet, file);
            if (b == null)
            {
                return false;
            }

            // This replaces any existing summaries with the single magnet summary.
            file.AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> { b };

            return true;
        }

        /// <summary>
        /// Execute the transformation on the input results
        /// </summary>
        /// <param name="results"></param>
        /// <param name="baseFileIndex"></param>
        /// <returns></returns>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            // Create analysis file
            ResultsFileMercuryTgaCalAnalysis analysisFile = new ResultsFileMercuryTgaCalAnalysis();        
            // Get file list
            var fileList = results.OfType<ResultsFileMercury>().Select(file => file).ToList();
            // Get emptyPan and weightedPan files
            ResultsFileMercuryTGA emptyPan, weightedPan;
            
            // The samples decide which file is the empty pan. Either sample missing or not thermal
            // ends the transform with an empty list.
            SampleThermal sample0 = results[0].Sample as SampleThermal;
            SampleThermal sample1 = results[1].Sample as SampleThermal;
            if (sample0 == null || sample1 == null)
            {
                return new List<IResultsFile>();
            }
            // The run with the larger sample size is taken as the weighted pan. When the sizes are
            // equal, the first file becomes the empty pan.
            if (sample0.SampleSize > sample1.SampleSize)
            {
                weightedPan = results[0] as ResultsFileMercuryTGA;
                emptyPan = results[1] as ResultsFileMercuryTGA;
            }
            else
            {
                weightedPan = results[1] as ResultsFileMercuryTGA;
                emptyPan = results[0] as ResultsFileMercuryTGA;
            }

            // This points the caller at the empty-pan input. If the as-cast to
            // ResultsFileMercuryTGA gave null, the IndexOf result is -1 or the index of another
            // null entry.
            baseFileIndex = results.IndexOf(emptyPan);

            // Create zones
            foreach (ResultsFileMercury file in fileList)
            {
                var newZone = analysisFile.AddZone(ProcedureType.SingleCalibration);
                newZone.Matrix.AddVariable(CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds);
                newZone.Matrix.AddVariable(CalroVex.CommonComponents.Variables.VariableConstants.Temperature);
                newZone.Matrix.AddVariable(yVariable);
                newZone.Matrix.AddVariable(xVariable);
                // Populate zone with desired values
                var singleFileMatrix = file[0].Matrix;

                for (int i = 0; i < singleFileMatrix.PointCount; i++)
                {
                    newZone.Matrix.AddPoint();
                    newZone.Matrix.CopyPointFrom(singleFileMatrix, i, i, new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    VariableConstants.Temperature,
                    yVariable,
                    xVariable
                });
                }
                // The zone name must be set before the fallback below. The fallback overwrites the
                // names of zones 0 and 1 with the file names.
                newZone.Name = file == weightedPan ? Resources.WeightedPan : Resources.EmptyPan;
                // Zones are found again later by this GUID, so each input file needs its own
                // "procedureGUID" metadata. A missing key throws, and a malformed value makes
                // Guid.Parse throw.
                newZone.ProcedureStepId = Guid.Parse(file.Metadata["procedureGUID"]);
                // Ramp type 3 marks the copied raw-data zones. The calibration result zone below
                // uses ramp type 4.
                newZone.RampType = 3;
            }
            // Check to see if we need to assume which file is empty or full pan
            // If the required channel is not present, we get no selectableZone and the file will be empty and undefined
            if (weightedPan == null || emptyPan == null)
            {
                // If for some reason the empty and full pan files could not be grabbed, just take a guess.
                // This really shouldnt happenm but just in case we should do something.
                MainAppNotify.NotifyDialogDebug("Could not find an empty and weighted file based on initial sample size in file, assuming first file selected is empty, second is weighted");
                // This hard cast throws if the file is not a ResultsFileMercuryTGA. It assumes
                // fileList holds at least two entries.
                emptyPan = (ResultsFileMercuryTGA)fileList[0];
                weightedPan = (ResultsFileMercuryTGA)fileList[1];

                // Set file names. May be overridden later depending on OS preferences.
                analysisFile[0].Name = fileList[0].Name;
                analysisFile[1].Name = fileList[1].Name;
            }
            // These lookups depend on the zones created above carrying the same procedure GUIDs.
            // If two files share a GUID, both lookups may resolve to the same zone.
            var emptyPanZone = analysisFile.GetZoneFromProcedureId(Guid.Parse(emptyPan.Metadata["procedureGUID"]));
            var weightedPanZone = analysisFile.GetZoneFromProcedureId(Guid.Parse(weightedPan.Metadata["procedureGUID"]));
            // Analyze each file and add to new file
            var baselineSlopeResult = GetSlopeFromZone(emptyPanZone, xVariable, yVariable);

            var fullSlopeResult = GetSlopeFromZone(weightedPanZone, xVariable, yVariable);
         

            // A NaN slope means no straight-line model could be created. This path returns null,
            // whereas missing samples return an empty list, so callers must handle both results.
            if (double.IsNaN(baselineSlopeResult) || double.IsNaN(fullSlopeResult))
            {
                return null;
            }

            var baselineAverageADC = GetMidYValue(emptyPanZone);
            var fullAverageADC = GetMidYValue(weightedPanZone);

            // Add calibration zone
            var forceCalibrationZone = analysisFile.AddZone(ProcedureType.SingleCalibration);

             forceCalibrationZone.Matrix.AddVariable(ThermalVariableConstants.MagnetCorrection);
             forceCalibrationZone.Matrix.AddVariable(ThermalVariableConstants.AverageADC);
            // Point 0 holds the empty-pan run and point 1 holds the weighted run. The finalFactor
            // fit depends on this pairing of slope with ADC.
            forceCalibrationZone.Matrix.AddPoint(2);

            forceCalibrationZone.Matrix.SetValue(ThermalVariableConstants.MagnetCorrection, 0, baselineSlopeResult);
            forceCalibrationZone.Matrix.SetValue(ThermalVariableConstants.MagnetCorrection, 1, fullSlopeResult);

            forceCalibrationZone.Matrix.SetValue(ThermalVariableConstants.AverageADC, 0, baselineAverageADC);
            forceCalibrationZone.Matrix.SetValue(ThermalVariableConstants.AverageADC, 1, fullAverageADC);

            forceCalibrationZone.Name = Resources.MagnetCalResult;
            forceCalibrationZone.RampType = 4;

            // Only two points exist in this zone, so the fit passes through both of them. The
            // factor is the change in slope per change in mid ADC, (full - baseline) / (fullADC -
            // baselineADC). If both runs give the same mid ADC, the fit has no defined slope.
            double finalFactor = GetSlopeFromZone(forceCalibrationZone, ThermalVariableConstants.AverageADC, ThermalVariableConstants.MagnetCorrection);
            
            // Offset is where the empty-pan line crosses the factor line: baseline ADC minus
            // baseline slope over factor. With ADC 1000, slope 2 and factor 0.01 this gives 1000 -
            // 200 = 800, and the cast to int truncates toward zero.
            var finalInt =(int)(baselineAverageADC - (baselineSlopeResult / finalFactor));
            MainAppNotify.NotifyNoDialogDebug("Final Slope from  manual = " + finalFactor + " Final intercept = "+ finalInt);
           
            MainAppNotify.NotifyNoDialogDebug(string.Format("Run 1 slope = {0}, Average ADC = {1}", baselineSlopeResult, baselineAverageADC));
            MainAppNotify.NotifyNoDialogDebug(string.Format("Run 2 slope = {0}, Average ADC = {1}", fullSlopeResult, fullAverageADC));
            MainAppNotify.NotifyNoDialogDebug(string.Format("factor = {0}, Intercept = {1}", finalFactor, finalInt));
            // Now Set Scalars
            var s = analysisFile.ScalarPool.MainBucket;

            // The slopes and ADC values are stored per run alongside the derived factor and
            // offset. This lets the two-point result be checked against its inputs.
            s[ThermalScalarIds.TGAMagnetSlopeBaseline].SetValue(baselineSlopeResult);
            s[ThermalScalarIds.TGAMagnetSlopeWeighted].SetValue(fullSlopeResult);

            s[ThermalScalarIds.TGAMagnetAverageBaseline].SetValue(baselineAverageADC);
            s[ThermalScalarIds.TGAMagnetAverageWeighted].SetValue(fullAverageADC);
            s[ThermalScalarIds.TGAMagnetTemperatureFactor].SetValue(finalFactor);
            s[ThermalScalarIds.TGAMagnetTemperatureADCOffset].SetValue(finalInt);


            // This sets the base metadata and the file name. The file name reads
            // TransducerSerialNumber, so that scalar must already be filled, here by the base
            // call.
            SetAnalysisScalarsAndMeta(results, analysisFile);

            // Set Summary object 
            var instrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;
            if (instrument != null)
            {
                SetAnalysisSummarries(analysisFile, instrument);
            }

            return new List<IResultsFile> { analysisFile };

        }


        /// <summary>
        /// Indicate the default views to use for the transformation output.
        /// Not relevant for calibrations, therefore return required result.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.SmartView)
        {
            AdditionalViews = { AppViewType.AnalyticsProperties }
        };

        /// <summary>
        /// Sets Analyzed output scalars and metadata
        /// </summary>
        /// <param name="inputFiles">Prelim files input to the transformation</param>
        /// <param name="analysisFile">The calibration file that was consumed</param>
        public override void SetAnalysisScalarsAndMeta(List<IResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            // Set other data
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var s = analysisFile.ScalarPool.MainBucket;
            // Set Analysis timestamp
            var currentTime = DateTime.Now;
            // Timestamp in local time, formatted as yyyyMMdd_HHmm with zero-padded parts, for
            // example 20240305_0907. Two analyses within the same minute produce the same name.
            var analysisTimestamp = $@"{currentTime.Year}{currentTime.Month.ToString("D2")}{currentTime.Day.ToString("D2")}_{currentTime.Hour.ToString("D2")}{currentTime.Minute.ToString("D2")}";
            // Set the file name
            var fileName = string.Format(Resources.MagnetCalFileNameTemplate, s[ThermalScalarIds.TransducerSerialNumber].GetString(), analysisTimestamp);

            // The "[override]" prefix is written as part of the name; how it is handled depends on
            // code not shown here.
            analysisFile.FullFileName = $"[override]{fileName}";

        }

        /// <summary>
        /// Calculate the slope of a straight line analysis performed on given zone
        /// </summary>
        /// <param name="zone">The zone to calculate the slope from</param>
        /// <param name="xVar">xVariabel of the plot</param>
        /// <param name="yVar">yVariable of the plot</param>
        /// <returns>The slope of the plot</returns>
        private double GetSlopeFromZone(IResultsZone zone, Guid xVar, Guid yVar)
        {
            // We want a straight line analysis on the zone                
            // Retrieve matrix holding all information
            var zoneMatrix = zone.Matrix;
            // Get a model ready to perform the analysis
            var model = AnalysisManager.Instance.Create(AnalysisModels.StraightLine);
            // If the model cannot be created, the method returns NaN, and Transform then aborts.
            if (model != null)
            {
                model.SetInputData(null, zoneMatrix.Zone, null, null, new AnalysisVariables(xVar, new List<Guid> { yVar }));             
                if (model.Step is StraightLineStep straightLineStep)
                {
                    // The fit limits span the zone from its first point to its last point in x.
                    // They are not the min and max of x, so a non-monotonic temperature trace may
                    // not be fully covered.
                    straightLineStep.LimitParameters[0].Value = zoneMatrix.GetDouble(xVar, 0);
                    MainAppNotify.NotifyNoDialogDebug(String.Format("Left Limit in matrix {0}, Left limit from get Double {1}",zoneMatrix.GetFloat(xVar, 0), zoneMatrix.GetDouble(xVar, 0)));
                    straightLineStep.LimitParameters[1].Value = zoneMatrix.GetDouble(xVar,zoneMatrix.PointCount-1);
                    MainAppNotify.NotifyNoDialogDebug(String.Format("Right Limit in matrix {0}, Right limit from get Double {1}", zoneMatrix.GetFloat(xVar, zoneMatrix.PointCount - 1), zoneMatrix.GetDouble(xVar, zoneMatrix.PointCount - 1)));

                }
                model.Start(AnalysisModelThreading.Current);


                // Parameter index 1 is read as the slope of the straight-line model. The fit runs
                // in Start, which is called just above.
                return model.Parameters[1].OutputValue;
            }
           

            return double.NaN;
        }

        private int GetMidYValue(IResultsZone zone)
        {
           // A zone with no points makes Max throw. The true argument is passed straight through
           // to GetDoubles.
           var max = zone.Matrix.GetDoubles(yVariable, 0, zone.Matrix.PointCount,true).Max();
            var min = zone.Matrix.GetDoubles(yVariable, 0, zone.Matrix.PointCount, true).Min();
            // This is the midpoint of the ADC range, not the mean. For min 900 and max 1100 it
            // gives 1000, and the cast to int truncates any fraction.
            double mid = ((min + max) / 2);
            MainAppNotify.NotifyNoDialogDebug(string.Format("Min Y = {0}, Max Y = {1}, Average = {2}",min, max, mid));
            return (int)mid;
        }
        /// <summary>
        /// Required xvariable
        /// </summary>
        private readonly Guid xVariable = ThermalVariableConstants.MeterTemperatureAvg_C;

        /// <summary>
        /// Required Y variable
        /// </summary>
        private readonly Guid yVariable = ThermalVariableConstants.WeightADCAvg;

      

       
     
    }
}
