using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalCommon.Transformations
{
    /// <summary>
    /// This results transformation transforms a results file from a DEA scanning step into plateaus.
    /// </summary>
    public abstract class StepIsoTransformation : ResultsTransformation
    {
        #region Private Members
        //this view will be passed to the result Doc to contain new zones
        private ResultsDocDefaultViews _defaultViews;

        /// <summary>
        /// Union of variables across every zone of the files processed so far. It accumulates
        /// across files in the same call and fixes the columns of each output zone.
        /// </summary>
        private List<Guid> _allVariables;
        #endregion Private Members

        #region Protected Abstract Members
        //this holds variables that need to be present in a zone before it is transformed.
        protected abstract List<Guid> YVariables { get; }
        protected abstract bool CanTransformZone(IResultsZone zone);
        protected abstract InstrumentGeneral.ProcedureType OutputZoneProcedureType { get; }
        protected abstract int OutputZoneRampType { get; }
        protected abstract Guid StepVariable { get; }
        protected abstract string ZoneNameStepUp { get; }
        protected abstract string ZoneNameStepDown { get; }
        #endregion Protected Abstract Members

        #region ResultsTransformation Members
        public override ResultsDocDefaultViews DefaultViews
        {
            get { return _defaultViews; }
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            CheckParameter.ForNull(results, null);
            baseFileIndex = 0;

            //get all the variables in the results.
            _allVariables = new List<Guid>();
            // Made once for the call, so the default views returned afterward hold the view of
            // every file processed.
            _defaultViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.ExistingOnly);
            foreach (IResultsFile result in results)
            {
                // Normally, we use a transaction in U.I. Since this transformation
                // doesn't act on the document outside of the transaction-scoped code,
                // we use a virtual transaction.
                using (Transaction.On(result))
                {
                    // A file that already holds zones of the output type is skipped, and the user
                    // has already been told by CanTransformFile.
                    if (!CanTransformFile(result)) continue;

                    List<Guid> zonesAdded = new List<Guid>();


                    for (int i = 0; i < result.Count; ++i)
                    {
                        foreach (Guid guid in result.GetZone(result.ZoneIds[i]).Matrix.GetVariables())
                        {
                            if (!_allVariables.Contains(guid))
                                _allVariables.Add(guid);
                        }
                    }
                   

                    IResultsZone transformedZone = CreateTransformedZone(_allVariables);

                    // Together with secondLastROI, this tracks the direction of the step variable
                    // across the chosen end points.
                    double lastROI = Double.NaN; //CAUTION: The value of lastROI may not be the last value of this.StepVariable if there are multiple matrices.
                    double secondLastROI = Double.NaN;

                    for (int i = 0; i < result.Count; ++i)
                    {
                        IResultsZone zone = result.GetZone(result.ZoneIds[i]);
                        if (!CanTransformZone(zone))
                        {
                            continue;
                        }

                        if (zone.Matrix.PointCount == 0)
                        {
                            MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)2537,
                                String.Format(Resources.MatrixHasNoPoint, zone.Name));
                            continue;
                        }

                        if (!zone.Matrix.ContainsVariables(YVariables) || !zone.Matrix.ContainsVariable(StepVariable) ||
                            !zone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                        {
                            MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)2536,
                                String.Format(Resources.ZoneDoesNotHaveAllVariables, zone.Name));
                            continue;
                        }


                        foreach (int step in FindPoints(zone))
                        {
                            double roi = zone.Matrix.GetDouble(StepVariable, step);

                            // On the first time through, we don't need to create a single point matrix in the transformedZone.
                            if (transformedZone.Matrix.PointCount >= 2 && (roi > lastROI ^ lastROI > secondLastROI))
                            {
                                // close a previous plateau and start a new plateau. 
                                IResultsZone newTransformedZone = CreateTransformedZone(_allVariables);
                                // The turning point is copied into the new curve as well, so
                                // consecutive up and down curves share their end point.
                                AddPoint(newTransformedZone, transformedZone, transformedZone.Matrix.PointCount - 1);

                                DeleteNonIsoThermPoints(transformedZone);
                                AddTransformedStepToResult(transformedZone, result, zonesAdded);
                                transformedZone = newTransformedZone;
                            }

                            // Copy the step to the transformedZone
                            AddPoint(transformedZone, zone, step);

                            secondLastROI = lastROI;
                            lastROI = roi;
                        }
                    }

                    // Clean Last plateau
                    DeleteNonIsoThermPoints(transformedZone);
                    AddTransformedStepToResult(transformedZone, result, zonesAdded);

                    // When no plateau curve in this file had more than two points, the user gets
                    // an error and no view is added.
                    if (zonesAdded.Count != 0)
                    {
                        IAppViewSettings additionalViewSetting =
                            result.Doc.CreateViewSettings(AppViewType.LineGraph);
                        (additionalViewSetting.DataSettings as IAppViewMultiZoneSettings).AddZones(zonesAdded);
                        // One line graph per file, showing only the new zones.
                        _defaultViews.AdditionalViewSettings[result] = new List<IAppViewSettings>() { additionalViewSetting }; // One settings in Additional Views List.
                        _defaultViews.AddViewsForTransformationsWithNoNewDocument = true;
                    }
                    else
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)CalroVex.ThermalResources.NotificationNumber.FileHasNoEnoughPoints,
                            String.Format(Resources.FileHasNoEnoughPoints, result.Name));
                    }
                }
            }
            // The new zones are inserted into the input files themselves, so no new files are
            // returned.
            return null;
        }
        #endregion ResultsTransformation Members

        #region Private Methods

        /// <summary>
        /// Add a transformed step (one curve) to the results.
        /// </summary>
        private void AddTransformedStepToResult(IResultsZone transformedZone, IResultsFile results, List<Guid> zonesAdded)
        {
            // Only add the zone if it has a plateau in it.  The plateaus must have more than 2 steps
            if (transformedZone.Matrix.PointCount > 2)
            {
                double firstROI = transformedZone.Matrix.GetDouble(StepVariable, 0);
                double secondROI = transformedZone.Matrix.GetDouble(StepVariable, 1);
                // Direction is judged from the first two points only. Equal values count as a step
                // up.
                transformedZone.Name = firstROI <= secondROI
                                                       ? ZoneNameStepUp
                                                       : ZoneNameStepDown;
            }
            else
            {
                transformedZone.Dispose();
                return;
            }

            ((IResultsFileMain)results).InsertZone(((IResultsFileMain)results).Count, transformedZone, FromExperiment.Yes, false, false, false,
                                      false);
            zonesAdded.Add(transformedZone.Id);
        }

        /// <summary>
        /// Create a new Results zone for the output.
        /// </summary>
        /// <param name="allVariables">All variables to be included in the zone.</param>
        /// <returns>The zone.</returns>
        private IResultsZone CreateTransformedZone(List<Guid> allVariables)
        {
            IResultsZone transformedZone = new ResultsZone();
            transformedZone.CanDelete = true;

            transformedZone.ProcedureType = this.OutputZoneProcedureType;
            transformedZone.RampType = this.OutputZoneRampType;

            foreach (var variable in allVariables)
            {
                transformedZone.Matrix.AddVariable(variable);
            }
            return transformedZone;
        }

        /// <summary>
        /// Adds a point to a transformed ResultsZone based on a results zone from a scanning step.
        /// </summary>
        /// <param name="transformedZone">The transformed zone to add the point to.</param>
        /// <param name="stepZone">The zone containing the new point.</param>
        /// <param name="index">The index of the new point.</param>
        private void AddPoint(IResultsZone transformedZone, IResultsZone stepZone, int index)
        {
            int num = transformedZone.Matrix.PointCount;
            transformedZone.Matrix.AddPoint();
            foreach (var variable in _allVariables)
            {
                // Variables missing from the source zone keep whatever default the new point was
                // created with.
                if (stepZone.Matrix.ContainsVariable(variable))
                {
                    transformedZone.Matrix.SetValue(variable, num, stepZone.Matrix.GetDouble(variable, index), FromExperiment.Yes);
                }
            }
        }

        /// <summary>
        /// Find all the points that mark the end of plateaus.
        /// </summary>
        /// <param name="zone">The zone to find points on.</param>
        /// <returns>The points that mark the end of a plateau.</returns>
        protected virtual List<int> FindPoints(IResultsZone zone)
        {
            var matrix = zone.Matrix;
            int pointCount = zone.Matrix.PointCount;
            double firstTimestamp = zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds,0);
            // Mean sample spacing in seconds. With only one point this divides by zero, but that
            // case is rejected later, because FindStepEndPoints requires more points than the
            // window size.
            double averageTimestamp = (zone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointCount - 1) - firstTimestamp) / (pointCount - 1);
            // Window in points that spans MinIsoStepTimeInSec, never smaller than MinWindowSize.
            // For example, with 0.2 s spacing, 5 / 0.2 gives 25 points, so the window is 25; with
            // 1 s spacing, 5 points are raised to 10.
            int window = Math.Max(MinWindowSize, (int)Math.Round(this.MinIsoStepTimeInSec/averageTimestamp));

            return FindStepEndPoints(matrix, VariableConstants.ExperimentTimeSeconds, this.StepVariable, window, this.MaxFlatZoneSlope, this.NoiseLevel);
        }

        protected virtual double MinIsoStepTimeInSec
        {
            get
            {
                return 5;
            }
        }

        protected virtual int MinWindowSize
        {
            get
            {
                return 10;
            }
        }

        protected virtual double MaxFlatZoneSlope
        {
            get
            {
                return 0.0001;
            }
        }

        protected virtual double NoiseLevel
        {
            get
            {
                return 1.0;
            }
        }

        public static List<int> FindStepEndPoints(ResultsMatrix matrix, Guid xVariable, Guid yVariable, int window,
                                                   double maxFlatSlope, double noiseLevel)
        {
            int pointCount = matrix.PointCount;
            List<int> indices = new List<int>();

            // With no more points than the window size, or with a variable missing, the result is
            // an empty list.
            if (pointCount > window &&
                matrix.ContainsVariable(xVariable) && matrix.ContainsVariable(yVariable))
            {
                int xIndex = matrix.GetVariableIndex(xVariable);
                int yIndex = matrix.GetVariableIndex(yVariable);
                bool currentWindowFlat = false;
                double lastPlateauStop = Double.NaN;
                double lastValue = Double.NaN;

                MovingWindowLinearRegression mov = new MovingWindowLinearRegression(window);
                for (int i = 0; i < pointCount; ++i)
                {
                    lastValue = matrix.GetDouble(yIndex, i);
                    double x = matrix.GetDouble(xIndex, i);

                    // Points with NaN are skipped without entering the regression. lastValue can
                    // still be left as NaN for the check after the loop.
                    if (Double.IsNaN(x) || Double.IsNaN(lastValue)) continue;
                    // Compute windows on the Tsample and Troi
                    mov.AddPoint(x, lastValue, i);

                    // Check to see if the slope of the fit is less that the criteria, if so, we
                    // found a plateau.
                    if (Math.Abs(mov.Slope) <= maxFlatSlope)
                    {
                        currentWindowFlat = true;
                    }
                    else
                    {
                        if (currentWindowFlat)
                        {
                            double newPlateauStop = mov.EndY;

                            // When no actual change in Step variable between plateaus, when it
                            // crosses the thresholds, do not count them as separate plateaus.
                            if (indices.Count > 0 && Math.Abs(lastPlateauStop - newPlateauStop) < noiseLevel)
                            {
                                indices.RemoveAt(indices.Count - 1);
                            }
                            indices.Add(mov.EndIndex);
                            lastPlateauStop = newPlateauStop;
                        }
                        currentWindowFlat = false;
                    }
                }
                // If we're at the last point and the current window is flat, we need to take it
                // even though we don't have a full window.
                if (currentWindowFlat)
                {
                    // A flat run that reaches the end is closed at the last point, with the same
                    // merge rule applied.
                    if (indices.Count > 0 && Math.Abs(lastPlateauStop - lastValue) < noiseLevel)
                    {
                        indices.RemoveAt(indices.Count - 1);
                    }
                    indices.Add(pointCount - 1);
                }
            }
            return indices;
        }

        protected virtual bool CanTransformFile(IResultsFile file)
        {
            foreach (IResultsZone result in file)
            {
                if (result.ProcedureType == this.OutputZoneProcedureType &&
                    result.RampType == this.OutputZoneRampType)
                {
                    // Returning false skips the whole file. The message is shown once, for the
                    // first matching zone.
                    TAMessageBox.Show(string.Format(Resources.FileAlreadyTransformed,file.Name), "CalroVex TRIOS",
                                        System.Windows.Forms.MessageBoxIcon.Asterisk, String.Empty);
                    return false;
                }
            }
            return true;
        }

        protected virtual void DeleteNonIsoThermPoints(IResultsZone zone)
        {
            // do nothing
        }
        #endregion Private Methods
    }
}
