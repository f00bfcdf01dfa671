/*
 * Builds one combined results file from three or more TGA kinetics results files, relating heating
 * rate to inverse temperature at user-chosen conversion levels. Transform reads each file's
 * kinetics temperature limits, gets conversion levels through the dialog wrapper and keeps them
 * sorted in _conversionLevels. AddRampData runs for each usable file, copying its curve into a
 * zone and adding one heating-rate entry to _heatingRateTable. AddHeatingRateData then drains that
 * table into one zone per level. Both fields are replaced on each accepted Transform, and every
 * AddRampData call must finish before AddHeatingRateData runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.ThermalCommon.Transformations
{
    /// <summary>
    /// Implements a TGAKineticsHeatingRateTransformation for use in the Prefs-->Results-->Transformations menu.
    /// </summary>
    public class TGAKineticsHeatingRateTransformation : ThermalTransformBase
    {
        /// <inheritdoc />
        public override string TransformationName => ThermalResources.Properties.Resources.TransformationNameTGAKineticsHeatingRate;     // Transformation name appears in transformation UI and the results file name

        /// <inheritdoc />
        public override string FileNameModifier => ThermalResources.Properties.Resources.FileNameModifierTGAKineticsHeatingRate;         // Transformation file modifier appends to the results file name

        /// <inheritdoc />
        public override string Type => nameof(TGAKineticsHeatingRateTransformation);

        /// <inheritdoc />
        protected override bool HasForm => true;

        /// <inheritdoc />
        protected override Form CreateForm()
        {
            // The form is given this transformation instance. Transform casts the returned Form
            // back to TGAKineticsHeatingRateTransformForm so it can read the chosen conversion
            // levels.
            return new TGAKineticsHeatingRateTransformForm(this);
        }

        /// <summary>
        /// List of conversion levels to which heating rates will be calculated.
        /// </summary>
        private List<double> _conversionLevels;

        /// <summary>
        /// The procedure type that the tranformation can operate on.
        /// </summary>
        protected override ProcedureType SourceProcType => ProcedureType.Modulated_TGA;

        /// <summary>
        /// The ramps that the tranformation can operate on.
        /// </summary>
        protected override int SourceRampType => RampTypes.Customer;

        /// <summary>
        /// Dictionary of inverse conversion temperatures for each heating rate.
        /// </summary>
        private Dictionary<double, List<double>> _heatingRateTable;

        /// <inheritdoc />
        public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.OneOverTemperatureVsHeatingRate);

        /// <inheritdoc />
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // The single-step check rejects every request, so only the list-of-files overload can
            // accept input.
            return false;
        }

        /// <inheritdoc />
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Rejects every step-list request as well.
            return false;
        }

        /// <summary>
        /// Holds the one kinetics model id that marks a file as usable. Transform looks up element
        /// 0 in each file.
        /// </summary>
        private readonly List<Guid> kineticModelSource = new List<Guid>
        {
            AnalysisModels.KineticsConversionTGA,
        };

        /// <inheritdoc />
        protected override List<Guid> ModelList => kineticModelSource;

        /// <inheritdoc />
        public override Guid ChainedAnalysisModel => AnalysisModels.TGAKineticsConversionLevel;

        /// <inheritdoc />
        public override bool CanTransform(List<IResultsFile> results)
        {
            // At least three files are required, so for one or two files this returns false
            // without consulting the base check.
            return results.Count >= 3 && base.CanTransform(results);
        }
        /// <inheritdoc />
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<IResultsFile> retVal = new List<IResultsFile>();
            // Stays -1 on every path, because the result is a new file rather than one of the
            // inputs.
            baseFileIndex = -1;

            IResultsFile newResultsFile = new AnalysisResultsFile(isThermalFile: true);
            // we need to let the user choose the conversion levels to which they wish to transform.

            //get the useful temperature range from one of the files:
            double upperTemp = 0, lowerTemp = 1;
            // The upper value keeps the largest UpperLimit seen and the lower value the smallest
            // LowerLimit, each compared against its starting value. Files without the kinetics
            // model are skipped.
            foreach (IResultsFile file in results)
            {
                if (analysisHelper.TryGetModelGivenId(file, kineticModelSource[0], out AnalysisModel foundModel, -1))
                {
                    AnalysisModel kineticInstance = foundModel;
                    double maxTempOfA = kineticInstance.InputParameters[TGAKineticsParameterNames.UpperLimit].Value;
                    double minTempOfA = kineticInstance.InputParameters[TGAKineticsParameterNames.LowerLimit].Value;

                    upperTemp = Math.Max(upperTemp, maxTempOfA);
                    lowerTemp = Math.Min(lowerTemp, minTempOfA);
                }
            }

            (bool okPressed, List<double> conversionLevels) = DialogWrapper.ShowDialog<TGAKineticsHeatingRateTransformForm, double, double, (bool, List<double>)>(() => (TGAKineticsHeatingRateTransformForm)CreateForm(), (dlg, min, max) => {
                // The form delegate returns (true, levels) when QueryForm accepts, and the default
                // (false, null) otherwise. The third delegate takes the result from the registered
                // default-result provider instead of the form.
                return dlg.QueryForm(min, max) ? (true, dlg.ConversionLevels) : default;
            }, (min, max) => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get< IThermal_Common_ThermalCommon_ModalDialogDefaultResultProvider > ( ).ThermalCommon_Transformations_TGAKineticsHeatingRateTransformation_GetConversionLevel( min, max ), upperTemp, lowerTemp);

            // When the dialog is cancelled, the returned list is empty and both fields keep their
            // earlier contents.
            if (okPressed)
            {
                _conversionLevels = conversionLevels;
                // Sorting matters because each heating-rate list is filled in this order and later
                // consumed from its front, so the n-th zone reads the n-th smallest level.
                _conversionLevels.Sort();
                _heatingRateTable = new Dictionary<double, List<double>>();

                // Makes sure the conversion-level scalar exists and is empty, so the stored values
                // match _conversionLevels exactly.
                if (!newResultsFile.ScalarPool.ContainsScalar(AnalysisThermalScalarIds.TGAConversionLevels))
                {
                    newResultsFile.ScalarPool.MainBucket.Add(AnalysisThermalScalarIds.TGAConversionLevels);
                }
                else if (newResultsFile.ScalarPool[AnalysisThermalScalarIds.TGAConversionLevels].Count > 0)
                {
                    newResultsFile.ScalarPool[AnalysisThermalScalarIds.TGAConversionLevels].RemoveRange(0, newResultsFile.ScalarPool[AnalysisThermalScalarIds.TGAConversionLevels].Count);
                }

                foreach (double conversionLevel in _conversionLevels)
                {
                    newResultsFile.ScalarPool[AnalysisThermalScalarIds.TGAConversionLevels].Add(conversionLevel);
                }

                // go through each step in turn, analyze and write results as we go.
                List<Guid> rampZoneIds = new List<Guid>();
                foreach (IResultsFile thisResultsFile in results)
                {
                    if (analysisHelper.TryGetModelGivenId(thisResultsFile, kineticModelSource[0], out AnalysisModel kineticInstance, -1))
                    {
                        IResultsZone procedureZone = thisResultsFile.GetZone(kineticInstance.InputZoneId);
                        // The ramp zone is found by procedure and ramp type. Both zones must
                        // exist, or the file contributes no zone and no heating rate.
                        IResultsZone rampZone = analysisHelper.FindProcRamp(thisResultsFile, ProcedureType.Modulated_TGA, RampTypes.Customer, false);
                        if (rampZone != null && procedureZone != null)
                        {
                            IResultsZone newZone = newResultsFile.AddZone(procedureZone.ProcedureType, false, false);
                            newZone.RampType = procedureZone.RampType;
                            newZone.Name = procedureZone.Name;
                            // Also appends this file's heating-rate entry to _heatingRateTable as
                            // a side effect.
                            AddRampData(newZone.Matrix, procedureZone.Matrix, rampZone.Matrix);
                            rampZoneIds.Add(newZone.Id);
                        }
                    }
                }

                //create a consolidated file
                int tempZoneItor = 0;
                foreach (double conversionValue in _conversionLevels)
                {
                    // Inserting at positions 0, 1, 2 and so on places the conversion-level zones
                    // before the per-file zones, in ascending level order.
                    IResultsZone newZone = newResultsFile.InsertZone(tempZoneItor++, ProcedureType.Modulated_TGA, false, false);
                    newZone.RampType = RampTypes.AnalysisOutput;
                    newZone.Name = string.Format(ThermalResources.Properties.Resources.TGAConversionLevelTemplate, conversionValue);
                    AddHeatingRateData(newZone.Matrix);
                }

                newResultsFile.FullFileName = "[override]" + TransformationName;
                retVal.Add(newResultsFile);
            }
            return retVal;
        }

        /// <summary>
        /// Copies the conversion curve into rm as temperature and weight percent. It then
        /// spline-interpolates the temperature reached at each conversion level and stores the
        /// inverses under this file's heating rate. The heating rate is taken from the rampMatrix
        /// point whose temperature equals the first conversionMatrix temperature, and from the
        /// point PointCount-1 further on. An early return adds no table entry, so that file is
        /// absent from every conversion-level zone.
        /// </summary>
        private void AddRampData(ResultsMatrix rm, ResultsMatrix rampMatrix, ResultsMatrix conversionMatrix)
        {
            if (!rm.ContainsVariable(VariableConstants.Temperature))
            {
                rm.AddVariable(VariableConstants.Temperature);
            }

            if (!rm.ContainsVariable(ThermalVariableConstants.WeightPercent))
            {
                rm.AddVariable(ThermalVariableConstants.WeightPercent);
            }
            // The variables are added before this check, so a rejected file still leaves a zone
            // with empty temperature and weight-percent columns.
            if (conversionMatrix.PointCount == 0 || !rampMatrix.ContainsVariables(new List<Guid>() { VariableConstants.Temperature, VariableConstants.ExperimentTimeSeconds }))
            {
                return;
            }

            double startTemp = conversionMatrix.GetDouble(VariableConstants.Temperature, 0);
            int startIndex = -1;
            // Only exact equality counts as a match. Without one, startIndex ends at PointCount
            // and the check below returns.
            while (++startIndex < rampMatrix.PointCount)
            {
                if (rampMatrix.GetDouble(VariableConstants.Temperature, startIndex) == startTemp)
                {
                    break;
                }
            }
            // The matched span must fit inside rampMatrix. With 100 ramp points, 40 conversion
            // points and a match at 70, 70 + 39 = 109 is past the end, so nothing is recorded.
            if (startIndex + (conversionMatrix.PointCount - 1) >= rampMatrix.PointCount)
            {
                return;
            }

            double startTime = rampMatrix.GetDouble(VariableConstants.ExperimentTimeSeconds, startIndex);
            double endTime = rampMatrix.GetDouble(VariableConstants.ExperimentTimeSeconds, startIndex + (conversionMatrix.PointCount - 1));
            double endTemp = rampMatrix.GetDouble(VariableConstants.Temperature, startIndex + (conversionMatrix.PointCount - 1));

            TAMatrix v = new TAMatrix(conversionMatrix.PointCount, 2);
            int row = 0;
            for (int i = 0; i < conversionMatrix.PointCount; i++)
            {
                rm.AddPoint();
                double thisTemp = conversionMatrix.GetDouble(VariableConstants.Temperature, i);
                double thisConversion = conversionMatrix.GetDouble(AnalysisThermalVariableConstants.ReactionConversion, i);
                // A conversion of 0.25 gives (1 - 0.25) * 100 = 75 weight percent.
                double thisWeightPercent = (1.0 - thisConversion) * 100;

                rm.SetValue(VariableConstants.Temperature, i, thisTemp, FromExperiment.TrueValue);
                rm.SetValue(ThermalVariableConstants.WeightPercent, i, thisWeightPercent, FromExperiment.TrueValue);

                // The point is first written into the current row, and if it does not advance the
                // row, the next point overwrites it. Conversions 0.1, 0.2, 0.2, 0.3 leave kept
                // rows 0.1, 0.2, 0.3.
                v[row, 1] = thisTemp;
                v[row, 0] = thisConversion;

                // Ensure that the data can be monotonic in conversion variable.
                // The reactionConversion should increase with parameter
                // otherwise the data will not be monotonic in the conversion var,
                // and cannot be checked with the cubic spline.
                // It is valid not to increment the row, as we will just overwrite the values in the same row.
                if (row == 0 || (thisConversion > v[row - 1, 0]))
                {
                    v[row, 1] = thisTemp;
                    v[row, 0] = thisConversion;
                    row++;
                }
            }

            // Drops the rows left unused by skipped points, including a last point that was
            // written but not kept.
            while (row < v.RowCount)
            {
                v.RemoveRow(row);
            }

            v.RemoveNaN();

            // Column 0 holds conversion and column 1 holds temperature, and Interpolate is given
            // conversion levels, so it returns one temperature per level.
            CubicSpline interp = new CubicSpline(v, 0, 1);
            List<double> heatingRateList = new List<double>();

            foreach (double conversionLevel in _conversionLevels)
            {
                double interpTemp = interp.Interpolate(conversionLevel);
                // 273.15 is added before inverting. For example, an interpolated 300 gives 1
                // / 573.15 ≈ 0.001745.
                heatingRateList.Add(1.0 / (interpTemp + 273.15));
            }

            // Divides the temperature change by the elapsed seconds across the matched span. For
            // example, 50 to 250 over 0 to 1200 s gives 200 / 1200 ≈ 0.1667 per second.
            double heatingRate = (endTemp - startTemp) / (endTime - startTime);
            // Files with the same heating rate share a key, so the later file's list replaces the
            // earlier one.
            _heatingRateTable[heatingRate] = heatingRateList;
        }
        /// <summary>
        /// Adds one point per heating rate to rm, pairing that rate with the first remaining
        /// inverse temperature in its list.
        /// </summary>
        private void AddHeatingRateData(ResultsMatrix rm)
        {
            if (!rm.ContainsVariable(AnalysisThermalVariableConstants.OneOverConversionTemp))
            {
                rm.AddVariable(AnalysisThermalVariableConstants.OneOverConversionTemp);
            }
            if (!rm.ContainsVariable(VariableConstants.HeatingRate))
            {
                rm.AddVariable(VariableConstants.HeatingRate);
            }
            foreach (double heatingRate in _heatingRateTable.Keys)
            {
                int idx = rm.PointCount;
                rm.AddPoint();
                rm.SetValue(AnalysisThermalVariableConstants.OneOverConversionTemp, idx, _heatingRateTable[heatingRate][0], FromExperiment.TrueValue);
                // Removing the used value makes the next call, for the next conversion level, read
                // the following entry. Each list holds one value per level, which matches
                // Transform calling this once per level.
                _heatingRateTable[heatingRate].RemoveAt(0);
                rm.SetValue(VariableConstants.HeatingRate, idx, heatingRate, FromExperiment.TrueValue);
            }
        }
    }
}
