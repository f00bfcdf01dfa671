/*
 * Runs the application's analysis models on one results zone to turn an x and a y signal into a
 * single number: an enthalpy, an endset temperature or an onset temperature. Each method puts x at
 * index 0 and y at index 1 of an XY variable set and creates a fresh model from the
 * AnalysisManager instance. It binds the model to the zone, writes tangent types and limits onto
 * the model's step, calls Start with AnalysisModelThreading.Current, and reads the result right
 * after. The SDT melt method chains two models, using the x of a peak found by the first as the
 * right limit of the second.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.ThermalCommon.Analysis
{
    /// <summary>
    /// Holds only static helpers and no fields. Each call builds and discards its own model, so
    /// calls share nothing but the AnalysisManager instance and the zone passed in.
    /// </summary>
    public class AnalysisUtils
    {
        /// <summary>
        /// Clamps the two limits to the zone's x range and runs peak integration between them. It
        /// then returns the Enthalpy scalar read from the zone's scalar pool after the run. For
        /// example, a zone spanning 40 to 300 with limits 30 and 350 is integrated from 40 to 300.
        /// </summary>
        public static double CalculateEnthalpy(IResultsZone zone,
                                               Guid yVariable,
                                               Guid xVariableForBaselineLimits,
                                               double leftBaseline,
                                               double rightBaseline)
        {
            TAMatrix zoneMatrix = new TAMatrix(zone.Matrix, new List<Guid>() { xVariableForBaselineLimits }); //need duplicate values removed, to prevent getting x offsets when determining range of zone            
            // NaN rows are dropped first so that a NaN cannot become the min or max that GetRange
            // reports for column 0.
            zoneMatrix.RemoveNaN();          
            double max, min = 0;
            zoneMatrix.GetRange(0, out min, out max);

            //check limits are in range
            if (min > leftBaseline)
            {
                leftBaseline = min;
            }
            if (max < rightBaseline)
            {
                rightBaseline = max;
            }

           AnalysisVariables averagingVars = new AnalysisVariables(AnalysisAxesType.XYAxes);
            averagingVars[0] = xVariableForBaselineLimits;
            averagingVars[1] = yVariable;
            PeakIntegrationModel integrationModel = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration) as PeakIntegrationModel;
            integrationModel.SetInputData(null, zone, null, null, averagingVars);
            PeakIntegrationStep step = integrationModel.Step as PeakIntegrationStep;
            step.BaselineType = PeakIntegrationBaseline.Automatic;
            step.LinearBaselineType = PeakIntegrationLinearBaseline.None;
            step.CalculateOnset = true;
            step.OnsetType = TangentType.WeightedRunningLine;
             step.LimitParameters[0].Value = leftBaseline;        
             step.LimitParameters[5].Value = rightBaseline;
           
            // Indices 2 through 4 all get the midpoint of the clamped limits, so with 40 and 300
            // each becomes 170. Index 1 is not set here and keeps whatever the new step holds.
            for (int i = 2; i <= 4; ++i)
                step.LimitParameters[i].Value = (leftBaseline + rightBaseline) / 2;
            
            integrationModel.Start(AnalysisModelThreading.Current);
            return zone.ScalarPool[ScalarIds.Enthalpy].GetDouble();
        }

        /// <summary>
        /// Runs an endset analysis and returns the first output's numeric value. The empty catch
        /// swallows every exception and leaves endset at its initial 0.0, so a return of 0.0 may
        /// mean the analysis did not complete.
        /// </summary>
        public static double CalculateCuriePtTemperature(IResultsZone zone,
                                                         Guid yVariable,
                                                         Guid xVariableForBaselineLimits,
                                                         double leftBaseline,
                                                         double rightBaseline1,
                                                         double rightBaseline2)
        {
            double endset = 0.0;

            try
            {
                MainAppNotify.NotifyNoDialogDebug($"Performing Endset Analysis using limits of: Left {leftBaseline}, Right1 {rightBaseline1}, Right 2 {rightBaseline2}");

                AnalysisVariables averagingVars = new AnalysisVariables(AnalysisAxesType.XYAxes);
                averagingVars[0] = xVariableForBaselineLimits;
                averagingVars[1] = yVariable;
                Endset2Model endsetModel = AnalysisManager.Instance.Create(AnalysisModels.Endset2) as Endset2Model;
                endsetModel.SetInputData(null, zone, null, null, averagingVars);
                Endset2Step step = endsetModel.Step as Endset2Step;

                step.TransitionTangentType = TangentType.WeightedRunningLine;
                step.EndsetTangentType = TangentType.IntegralSlope;

                // xMin is the first finite x in point order and xMax the last, not a numeric
                // minimum and maximum; they match those only when x rises through the points. If
                // the zone has no points or no finite x, both stay 0.0.
                double xMin = 0.0;
                for (int i = 0; i < zone.Matrix.PointCount; i++)
                {
                    double val = zone.Matrix.GetDouble(xVariableForBaselineLimits, i);
                    if (!double.IsNaN(val) && !double.IsInfinity(val))
                    {
                        xMin = val;
                        break;
                    }
                }

                double xMax = 0.0;
                for (int i = zone.Matrix.PointCount - 1; i >= 0; --i)
                {
                    double val = zone.Matrix.GetDouble(xVariableForBaselineLimits, i);
                    if (!double.IsNaN(val) && !double.IsInfinity(val))
                    {
                        xMax = val;
                        break;
                    }
                }

                //check limits are in range
                if (leftBaseline < xMin)
                {
                    leftBaseline = xMin;
                }
                if (rightBaseline1 > xMax)
                {
                    rightBaseline1 = xMax;
                }
                if (rightBaseline2 > xMax)
                {
                    rightBaseline2 = xMax;
                }
                // Equal right limits would give a zero-width window, so the first is moved 10 x
                // units left of the second. For example, both clamped to a last x of 250 become
                // 240 and 250.
                if (rightBaseline1 == rightBaseline2)
                {
                    rightBaseline1 = rightBaseline2 - 10.0;
                }

                step.LimitParameters[0].Value = leftBaseline;
                step.LimitParameters[2].Value = rightBaseline1;
                step.LimitParameters[3].Value = rightBaseline2;

                endsetModel.Start(AnalysisModelThreading.Current);
                endset = step.OutputParameters[0].Scalar.GetNumericValue();

            }
            catch
            {
            }

            return endset;
        }

        /// <summary>
        /// Runs one onset analysis between the limits exactly as given, with no clamping to the
        /// zone's x range, and returns the first output's numeric value. The debug messages before
        /// and after put both the limits and the result in the log.
        /// </summary>
        public static double CalculateTgaMeltPtTemperature(IResultsZone zone,
                                                           Guid yVariable,
                                                           Guid xVariableForBaselineLimits,
                                                           double leftBaseline,
                                                           double rightBaseline)
        {
            AnalysisVariables averagingVars = new AnalysisVariables(AnalysisAxesType.XYAxes);
            averagingVars[0] = xVariableForBaselineLimits;
            averagingVars[1] = yVariable;
            Onset2Model onsetModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2) as Onset2Model;
            onsetModel.SetInputData(null, zone, null, null, averagingVars);
            Onset2Step step = onsetModel.Step as Onset2Step;

            step.TransitionTangentType = TangentType.WeightedRunningLine;
            step.OnsetTangentType = TangentType.FreeLine;

            // The left limit goes to index 0 and the right to index 3, and indices 1 and 2 keep
            // the step's defaults. All three onset runs in this class use this same pairing.
            step.LimitParameters[0].Value = leftBaseline;
            step.LimitParameters[3].Value = rightBaseline;

            MainAppNotify.NotifyNoDialogDebug("Performing Onset analysis for DTA melt using left limit: " + leftBaseline.ToString() + " Right Limit: " + rightBaseline.ToString());

            onsetModel.Start(AnalysisModelThreading.Current);
            double onset = step.OutputParameters[0].Scalar.GetNumericValue();

            MainAppNotify.NotifyNoDialogDebug("Onset analysis for DTA melt onset value found: " + onset.ToString());

            return onset;
        }

        /// <summary>
        /// Finds the extreme of y between the limits, the maximum or the minimum as usePeakMin
        /// selects, then runs an onset from leftBaseline up to that peak's x. For limits 100 and
        /// 200 with a maximum at x 160, the onset window is 100 to 160.
        /// </summary>
        public static double CalculateSdtMeltPtTemperature(IResultsZone zone,
                                                           Guid yVariable,
                                                           Guid xVariableForBaselineLimits,
                                                           double leftBaseline,
                                                           double rightBaseline,
                                                           bool usePeakMin)
        {
            AnalysisVariables averagingVars = new AnalysisVariables(AnalysisAxesType.XYAxes);
            averagingVars[0] = xVariableForBaselineLimits;
            averagingVars[1] = yVariable;

            // First we need to find the min/max peak
            double peakX = 0.0;
            // Only one of the two peak models runs. If the created step is not the expected type,
            // the search is skipped, peakX stays 0.0, and 0.0 becomes the onset run's right limit.
            if (!usePeakMin)
            {
                SignalMaxModel peakMaxModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMax) as SignalMaxModel;
                peakMaxModel.SetInputData(null, zone, null, null, averagingVars);
                SignalMaxStep maxStep = peakMaxModel.Step as SignalMaxStep;
                if (maxStep != null)
                {
                    maxStep.LimitParameters[0].Value = leftBaseline;
                    maxStep.LimitParameters[1].Value = rightBaseline;
                    peakMaxModel.Start(AnalysisModelThreading.Current);
                    // Output index 1 is taken as the peak's x position, which the debug message
                    // after this branch reports.
                    peakX = maxStep.OutputParameters[1].Value;
                }
            }
            else
            {
                SignalMinModel peakMinModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMin) as SignalMinModel;
                peakMinModel.SetInputData(null, zone, null, null, averagingVars);
                SignalMinStep minStep = peakMinModel.Step as SignalMinStep;
                if (minStep != null)
                {
                    minStep.LimitParameters[0].Value = leftBaseline;
                    minStep.LimitParameters[1].Value = rightBaseline;
                    peakMinModel.Start(AnalysisModelThreading.Current);
                    peakX = minStep.OutputParameters[1].Value;
                }
            }

            MainAppNotify.NotifyNoDialogDebug("Peak found at x = " + peakX.ToString());

            Onset2Model onsetModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2) as Onset2Model;
            onsetModel.SetInputData(null, zone, null, null, averagingVars);
            Onset2Step onsetStep = onsetModel.Step as Onset2Step;

            onsetStep.TransitionTangentType = TangentType.WeightedRunningLine;
            onsetStep.OnsetTangentType = TangentType.FreeLine;

            onsetStep.LimitParameters[0].Value = leftBaseline;
            onsetStep.LimitParameters[3].Value = peakX;

            onsetModel.Start(AnalysisModelThreading.Current);
            return onsetStep.OutputParameters[0].Scalar.GetNumericValue();
        }

        /// <summary>
        /// Performs the same onset run as the TGA melt helper but without its logging: fixed
        /// tangent types, left limit at index 0, right limit at index 3, no clamping, and the
        /// result from the first output.
        /// </summary>
        public static double Onset2Model(IResultsZone zone,
                                         Guid yVariable,
                                         Guid xVariable,
                                         double LeftLimit,
                                         double RightLimit)
        {
            // calculate via model
            AnalysisVariables averagingVars = new AnalysisVariables(AnalysisAxesType.XYAxes);
            averagingVars[0] = xVariable;
            averagingVars[1] = yVariable;
            Onset2Model onsetModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2) as Onset2Model;
            onsetModel.SetInputData(null, zone, null, null, averagingVars);
            Onset2Step step = onsetModel.Step as Onset2Step;
            step.TransitionTangentType = TangentType.WeightedRunningLine;
            step.OnsetTangentType = TangentType.FreeLine;
            step.LimitParameters[0].Value = LeftLimit;
            step.LimitParameters[3].Value = RightLimit;
            onsetModel.Start(AnalysisModelThreading.Current);
            return step.OutputParameters[0].Scalar.GetNumericValue();
        }
    }
}
