using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosTma.CalibrationTransforms
{
    /// <summary>
    /// This class contains the logic to calculate a TTMA/MTMA CTE calibration constant
    /// </summary>
    public static class TMACteAnalysisHelper
    {
        /// <summary>
        /// This method calculates the CTE constant given an CalTable Row and a Temp Standard Description
        /// </summary>
        /// <param name="analysisRow">The selected AnalysisRow</param>
        public static void GenerateCteConstant(CTECalAnalysis analysisRow)
        {
            // MTMA rows use their own ratio and never use the reference-table interpolation below.
            if (analysisRow is MTMACTECalAnalysis)
            {
                GenerateMTTMACteConstant(analysisRow);
                return;
            }

            //Create the Matrix
            TAMatrix matrix = new TAMatrix(analysisRow.Standard.TemperatureCteDict.Count, 2);
            var sourceList = analysisRow.Standard.TemperatureCteDict.ToList();
            for (int i = 0; i < analysisRow.Standard.TemperatureCteDict.Count; i++)
            {
                matrix[i, 0] = sourceList[i].Key;
                matrix[i, 1] = sourceList[i].Value;
            }

            //Find CTE Value
            float interpolationTemp = 0;
            if (analysisRow.Standard.AnalysisSelection == CTEAnalysisModelSelection.AlphaX1)
            {
                interpolationTemp = analysisRow.SingleAnalysisLimit;
            }
            else
            {
                // For a two-limit analysis, the CTE is looked up at the midpoint of the limits.
                // For example, limits of 50 and 150 give 100.
                interpolationTemp = (analysisRow.LowerAnalysisLimit + analysisRow.UpperAnalysisLimit) / 2;
            }


            //linearly interpolate the CTE value at the calculated CTE temperature
            var knownCteValue = matrix.LinearInterpolate(0, 1, interpolationTemp);
            MainAppNotify.NotifyNoDialogDebug($"Calculated Known CTE via linear interpolation of {interpolationTemp} = {knownCteValue}");
            // The constant is the reference CTE divided by the measured CTE. For example, 24 / 20
            // gives 1.2. A measured CTE of 0 gives infinity or NaN, not an exception.
            analysisRow.CTEConstant = (float)(knownCteValue / analysisRow.MeasuredCTE);
            MainAppNotify.NotifyNoDialogDebug($"CTE Constant = {knownCteValue}/{analysisRow.MeasuredCTE} = {analysisRow.CTEConstant}");
        }

        /// <summary>
        /// Measures the CTE of a calibration run: runs the analysis the standard selects over the
        /// row's limits on the ramp zone (dimension change against temperature) and stores the
        /// result in MeasuredCTE. An MTMA row also gets MeasuredMTMACte from the reversing
        /// modulated dimension change. A missing zone or model gives NaN.
        /// </summary>
        /// <param name="analysisRow">The selected AnalysisRow</param>
        /// <param name="zone">The ramp zone of the row's run</param>
        public static void GenerateTmaCtePoint(CTECalAnalysis analysisRow, IResultsZone zone)
        {
            if (analysisRow is MTMACTECalAnalysis mtmaRow)
            {
                mtmaRow.MeasuredCTE = MeasureCte(analysisRow, zone, ThermalVariableConstants.NormalizedDimensionChange);
                mtmaRow.MeasuredMTMACte = MeasureCte(analysisRow, zone, ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated);
            }
            else
            {
                analysisRow.MeasuredCTE = MeasureCte(analysisRow, zone, ThermalVariableConstants.NormalizedDimensionChangeUncalibrated);
            }
            MainAppNotify.NotifyNoDialogDebug($"Measured CTE = {analysisRow.MeasuredCTE}");
        }

        private static double MeasureCte(CTECalAnalysis analysisRow, IResultsZone zone, Guid yVariable)
        {
            if (zone == null)
            {
                return double.NaN;
            }

            var model = analysisRow.Standard.AnalysisSelection.CreateAnalysisModel();
            if (model == null)
            {
                return double.NaN;
            }

            model.SetInputData(null, zone, null, null, new AnalysisVariables(VariableConstants.Temperature, new List<Guid> { yVariable }));
            var step = model.Step;
            if (step == null)
            {
                return double.NaN;
            }

            if (analysisRow.Standard.AnalysisSelection == CTEAnalysisModelSelection.AlphaX1)
            {
                step.LimitParameters[0].Value = analysisRow.SingleAnalysisLimit;
            }
            else
            {
                step.LimitParameters[0].Value = analysisRow.LowerAnalysisLimit;
                step.LimitParameters[1].Value = analysisRow.UpperAnalysisLimit;
            }
            model.Start(AnalysisModelThreading.Current);

            return model.Step.OutputParameters[0].Value;
        }

        /// <summary>
        /// Create an Analysis Model from the enum selection
        /// </summary>
        /// <param name="selectedAnalysis"></param>
        /// <returns></returns>
        public static AnalysisModel CreateAnalysisModel(this CTEAnalysisModelSelection selectedAnalysis)
        {
            // Selections not listed here return null, so callers must handle a missing model.
            switch(selectedAnalysis)
            {
                case CTEAnalysisModelSelection.AlphaX1:
                    return AnalysisManager.Instance.Create(AnalysisModels.TMAAlphaX1);
                case CTEAnalysisModelSelection.AlphaX1ToX2:
                    return AnalysisManager.Instance.Create(AnalysisModels.TMAAlphaX1ToX2);
                case CTEAnalysisModelSelection.AlphaFitX1ToX2:
                    return AnalysisManager.Instance.Create(AnalysisModels.TMAAlphaFitX1ToX2);
            }

            return null;
        }

        private static void GenerateMTTMACteConstant(CTECalAnalysis analysisRow)
        {
            double cteConstant = analysisRow.MeasuredCTE;
            // If could not calculate CTE
            if (double.IsNaN(analysisRow.MeasuredCTE))
            {
                analysisRow.CTEConstant = cteConstant;
                return;
            }
            else
            {
                // Here the constant is the measured CTE divided by the measured MTMA CTE. For
                // example, 20 / 25 gives 0.8. MeasuredMTMACte defaults to 1.0, so the ratio equals
                // MeasuredCTE when it has never been set.
                cteConstant = analysisRow.MeasuredCTE / ((MTMACTECalAnalysis)analysisRow).MeasuredMTMACte;

                MainAppNotify.NotifyNoDialogDebug(
                                                    $"Generating MTTMA CTE Constant by dividing CTE by calculated MTTMA CTE " +
                                                    $"=  {analysisRow.MeasuredCTE}/{((MTMACTECalAnalysis)analysisRow).MeasuredMTMACte} = {cteConstant}");
                analysisRow.CTEConstant = cteConstant;
            }
        }
    }
}
