/*
 * Builds one kinetics results table from a set of thermal analysis result files, using a dialog to
 * choose the temperature mode and conversion level. The list overload of CanTransform wants at
 * least three files and sets aside at most one temperature-lag calibration file before the base
 * check. Transform removes that lag file, shows the dialog and, if the user accepts, builds a
 * results file for the first listed model found in the inputs. addData fills that file's matrix
 * with heating rate, reciprocal temperatures and conversion values, and then the lag file's
 * corrections shift the temperatures and recompute their reciprocals. KineticsMode,
 * ConversionLevel and CanUseConversion are shared state set in Transform, so the helpers that read
 * them must run after the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Analysis;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Both single-result CanTransform overloads return false, so only the list overload can report
    /// that this transformation applies.
    /// </summary>
    public class ASTMKineticsTransformation : ThermalTransformBase
    {
        #region Public Overrides

        [Localizable(false)]
        public override string Type
        {
            get { return "ASTMKineticsTransformation"; } // do not localize!
        }

        public override string FileNameModifier
        {
            get { return Properties.Resources.FileNameModifierASTMKinetics; }
        }

        public override string TransformationName
        {
            get { return Properties.Resources.TransformationNameASTMKinetics; }
        }

        protected override bool HasForm
        {
            get { return true; }
        }

        /// <summary>
        /// Transform's dialog factory calls this and casts the result, so it must keep returning an
        /// ASTMKineticsTransformForm bound to this instance.
        /// </summary>
        protected override Form CreateForm() => new ASTMKineticsTransformForm(this);

        protected override ProcedureType SourceProcType
        {
            get { return ProcedureType.AnalysisThermal; }
        }

        protected override int SourceRampType
        {
            // Matches the ramp index 1 that buildConversionZoneDictionary passes to FindProcRamp
            // when it looks for the thermal zone.
            get { return 1; }
        }

        /// <summary>
        /// Transform tries these model ids in order and stops at the first one found in the inputs;
        /// it is also the list that ModelList returns.
        /// </summary>
        private readonly List<Guid> kineticModelSource = new List<Guid>() { AnalysisModels.KineticsConversion };
        /// <summary>
        /// Unit type id that buildTemperatureVariableIndexList compares against to pick the
        /// temperature columns that the lag corrections shift.
        /// </summary>
        private readonly Guid tempUnitsId = new Guid("db77841c-ddfc-4009-8a59-48b8efc2ea09");
        /// <summary>
        /// Handed to FilterVariables on the output matrix as the last step of Transform. PeakHeight
        /// is not listed, but the thermal-resistance correction still reads it because
        /// FilterVariables runs after that correction.
        /// </summary>
        private List<Guid> keepVarList = new List<Guid>() { VariableConstants.HeatingRate,
                                                            VariableConstants.EnthalpyNormalized,
                                                            VariableConstants.Enthalpy,
                                                            VariableConstants.OnsetTemperature,
                                                            AnalysisVariableConstants.PeakMaxTemperature,
                                                            AnalysisThermalVariableConstants.ConversionTemperature,
                                                            AnalysisThermalVariableConstants.OneOverPeakMaxTemp,
                                                            AnalysisThermalVariableConstants.OneOverOnsetTemp,
                                                            AnalysisThermalVariableConstants.OneOverConversionTemp,
                                                            AnalysisThermalVariableConstants.ReferenceConversion,
                                                            AnalysisThermalVariableConstants.LogHeatingRate };

        /// <summary>
        /// Overridden by derived classes to indicate the guid of the analysis model that must exist in the results for this transformation to be valid on it.
        /// </summary>
        public override Guid ChainedAnalysisModel { get { return AnalysisModels.ASTMKinetics; } }

        protected override bool CanTransform(IResultsFile results, int index)
        {
            // Don't allow this to be transformed on its own, or through the Interactive Transform dialog, due to the uncertainty of picking validity index
            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // Not a functioning override (stepIndices no-op)
            // Don't allow this to be transformed on its own, or through the Interactive Tranform dialog, due to the factory instantiation of stepIndices not passed
            return false;
        }

        protected override List<Guid> ModelList
        {
            get
            {
                return kineticModelSource;
            }
        }

        /// <summary>
        /// Returns a value indicating if this transformation can execute on the specified results. If called with results that it cannot transform, it may 
        /// either return false, or throw an exception.
        /// </summary>
        /// <param name="results">The results to test.</param>
        /// <returns>True if the results can be trasformed by this transfomration.</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // The count includes any lag-calibration file, so two samples plus one lag file pass
            // here, and the base check then sees only the two samples.
            if (results.Count < 3)
            {
                return false;
            }

            // cannot chain a file with a lag-calibration file on its own
            List<IResultsFile> lagResults = FetchProcRamp(results, AnalysisThermalRampType.TempLagCal, false);
            // A second lag file rejects the set outright; a single one is removed from a copy, so
            // the caller's list is left unchanged.
            if (lagResults.Count > 1)
                return false;
            else if (lagResults.Count == 1)
            {
                List<IResultsFile> masterList = new List<IResultsFile>(results);
                masterList.Remove(lagResults[0]);
                return base.CanTransform(masterList);
            }
            else
                return base.CanTransform(results);
        }

        /// <summary>
        /// CanUseConversion is true when any input carries the KineticsConversion model; it is
        /// passed to the dialog as UseConversion.
        /// </summary>
        public bool CanUseConversion { get; set; }
        public KineticsTempType KineticsMode { get; set; }
        public double ConversionLevel { get; set; }

        /// <summary>
        /// Returns an empty list if the dialog is declined or if no input has a model from
        /// kineticModelSource; baseFileIndex is always -1.
        /// </summary>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            IResultsFile lagFile = null;

            // Only exactly one lag file is separated out here; with two or more, lagFile stays
            // null and every file stays in results.
            List<IResultsFile> lagResults = FetchProcRamp(results, AnalysisThermalRampType.TempLagCal, false);
            if (lagResults.Count == 1)
            {
                lagFile = lagResults[0];
                // Copying before the Remove leaves the caller's list intact; from here on, results
                // refers to the copy.
                results = new List<IResultsFile>(results);
                results.Remove(lagFile);
                System.Diagnostics.Trace.WriteLine("LagFile: " + lagFile.Name);
            }

            List<IResultsFile> outputResults = new List<IResultsFile>();
            baseFileIndex = -1;

            IResultsFile resultsFile = null;

            // These defaults go into the dialog: peak-max mode and a conversion level of 0.25. The
            // dialog wrapper also receives a fourth delegate that fetches a result from the
            // registered modal-dialog default-result provider.
            CanUseConversion = analysisHelper.HasAnalysisModel(results, AnalysisModels.KineticsConversion);
            KineticsMode = KineticsTempType.PeakMax;
            ConversionLevel = 0.25;

            (bool accepted, KineticsTempType useConversion, double conversionValue) = DialogWrapper.ShowDialog<ASTMKineticsTransformForm, (bool, KineticsTempType, double)>(
                () => (ASTMKineticsTransformForm)CreateForm(),
                d => 
                {
                    d.KineticsMode = KineticsMode;
                    d.ConversionLevel = ConversionLevel;
                    d.UseConversion = CanUseConversion;
                },
                dlg => 
                {
                    // If QueryForm returns false, the wrapper yields accepted = false, and
                    // Transform returns the empty list without building anything.
                    if (dlg.QueryForm())
                    {
                        return (true, dlg.KineticsMode, dlg.ConversionLevel);
                    }                       
                    return (false, default(KineticsTempType), default(double));
                },
                () => (ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>()
                                                                                      .CommonComponents_Analysis_ThermalTransforms_ASTMKineticsTransformation_GetConversionLevel()));

            if (accepted)
            {
                // The dialog's choices replace the defaults before addData runs, because addData
                // and the helpers it calls read these two properties.
                this.KineticsMode = useConversion;
                this.ConversionLevel = conversionValue;


                // The break means only the first matching model is used; if none is found,
                // resultsFile stays null and nothing is output.
                foreach (Guid modelId in kineticModelSource)
                {
                    if (analysisHelper.HasAnalysisModel(results, modelId))
                    {                        
                        resultsFile = analysisHelper.BuildAnalysisResultsFile(results, modelId, ProcedureType.AnalysisThermal, 3, TransformationName);
                        IResultsZone rzApparent = resultsFile[0];
                        // All of addData's matrix edits, including the final sort, take place
                        // inside this transaction on the first zone's matrix.
                        using (Transaction t = Transaction.On(rzApparent.Matrix))
                        {
                            this.addData(modelId, rzApparent.Matrix, results);
                        }
                        break;
                    }
                }
                if (resultsFile != null)
                {
                    // Corrections are applied after the reciprocal values were computed in
                    // addData; the correction refreshes those reciprocals from the shifted temperatures.
                    handleTempLagCorrection(resultsFile[0], lagFile);

                    // This step runs after the lag correction, so the filter removes variables,
                    // such as PeakHeight, only once the corrections have finished reading them.
                    AdditionalTextForResultsLog = null;
                    resultsFile.FullFileName = "[override]" + TransformationName; // an override string
                    FilterVariables(resultsFile[0].Matrix, keepVarList);
                    outputResults.Add(resultsFile);
                }
            }

            return outputResults;
        }

        /// <summary>
        /// Copies the TempLagSlope and TempLagOffset scalars from the lag zone into the kinetics
        /// zone. If the lag zone is null or lacks either scalar, it writes 0 to both.
        /// </summary>
        private void handleTempLagCorrection(IResultsZone rzKinetics, IResultsZone rzLag)
        {
            double slope = 0.0, offset = 0.0;
            if (rzLag != null)
            {
                ScalarBucket bucLag = rzLag.ScalarPool.MainBucket;
                if (bucLag.Contains(AnalysisThermalScalarIds.TempLagSlope) && bucLag.Contains(AnalysisThermalScalarIds.TempLagOffset))
                {
                    slope = bucLag[AnalysisThermalScalarIds.TempLagSlope].GetDouble();
                    offset = bucLag[AnalysisThermalScalarIds.TempLagOffset].GetDouble();
                }
            }
            ScalarBucket bucKinetics = rzKinetics.ScalarPool.MainBucket;
            bucKinetics[AnalysisThermalScalarIds.TempLagSlope].SetNumericValue(slope);
            bucKinetics[AnalysisThermalScalarIds.TempLagOffset].SetNumericValue(offset);
        }

        /// <summary>
        /// A null lag file leaves the addData values untouched. Otherwise up to two additive shifts
        /// are applied to every temperature-unit column of each point: the lag interpolated at the
        /// point's heating rate, then peak height times the interpolated thermal resistance. Each
        /// shift is skipped if its spline cannot be built.
        /// </summary>
        private void handleTempLagCorrection(IResultsZone rzKinetics, IResultsFile rfLag)
        {
            if (rfLag != null)
            {
                ResultsMatrix rmKinetic = rzKinetics.Matrix;
                using (Transaction t = Transaction.On(rmKinetic))
                {
                    // The index list is built once, before the shifts, and both corrections use
                    // the same columns.
                    List<int> tIdIndList = buildTemperatureVariableIndexList(rmKinetic);
                    CubicSpline spLag;
                    if (TempLagTransformation.BuildLagSpline(rfLag, out spLag, AnalysisThermalVariableConstants.TemperatureLag))
                    {
                        if (rmKinetic.ContainsVariable(VariableConstants.HeatingRate))
                        {
                            for (int i = 0; i < rmKinetic.PointCount; i++)
                            {
                                double hr = rmKinetic.GetDouble(VariableConstants.HeatingRate, i);
                                // Example: heating rate 10 with a spline value of 1.5 moves a
                                // temperature of 200 to 201.5 in every listed column.
                                double lagT = spLag.Interpolate(hr);
                                foreach (int iT in tIdIndList)
                                {
                                    double temp = rmKinetic.GetDouble(iT, i);
                                    temp += lagT;
                                    rmKinetic.SetValue(iT, i, temp, FromExperiment.Yes);
                                }
                            }
                        }
                    }
                    CubicSpline spRthermal;
                    if (TempLagTransformation.BuildLagSpline(rfLag, out spRthermal, AnalysisThermalVariableConstants.ThermalResistance))
                    {
                        // This correction requires the peak-height variable, which it reads.
                        if (rmKinetic.ContainsVariable(VariableConstants.HeatingRate) && rmKinetic.ContainsVariable(AnalysisVariableConstants.PeakHeight))
                        {
                            for (int i = 0; i < rmKinetic.PointCount; i++)
                            {
                                double hr = rmKinetic.GetDouble(VariableConstants.HeatingRate, i);
                                double ph = rmKinetic.GetDouble(AnalysisVariableConstants.PeakHeight, i);
                                double thr = spRthermal.Interpolate(hr);
                                // Example: peak height 5 and thermal resistance 0.02 give tc =
                                // 0.1, so 201.5 becomes 201.6.
                                double tc = ph * thr;
                                foreach (int iT in tIdIndList)
                                {
                                    double temp = rmKinetic.GetDouble(iT, i);
                                    temp += tc;
                                    rmKinetic.SetValue(iT, i, temp, FromExperiment.Yes);
                                }
                            }
                        }
                    }
                    // Reciprocals are recomputed whenever a lag file was given, even if neither
                    // spline was built, so 1/T stays consistent with the shifted temperatures.
                    refreshReciprocalTemperatures(rmKinetic);
                }
            }
        }

        /// <summary>
        /// Uses the same conversion as addData: subtracting -273.15 adds 273.15, so 150 becomes
        /// 423.15 and its reciprocal is about 0.0023632. A sum of exactly zero gives NaN instead of
        /// an infinite reciprocal.
        /// </summary>
        private void refreshReciprocalTemperatures(ResultsMatrix rm)
        {
            for (int i = 0; i < rm.PointCount; i++)
            {
                double tempK = rm.GetDouble(AnalysisVariableConstants.PeakMaxTemperature, i) - -273.15;
                rm.SetValue(AnalysisThermalVariableConstants.OneOverPeakMaxTemp, i, tempK == 0 ? double.NaN : 1 / tempK, FromExperiment.Yes);

                double tempOnK = rm.GetDouble(VariableConstants.OnsetTemperature, i) - -273.15;
                rm.SetValue(AnalysisThermalVariableConstants.OneOverOnsetTemp, i, tempOnK == 0 ? double.NaN : 1 / tempOnK, FromExperiment.Yes);

                // The conversion reciprocal is refreshed only in conversion mode; a NaN conversion
                // temperature stays NaN.
                if (KineticsMode == KineticsTempType.Conversion)
                {
                    double convTemp = rm.GetDouble(AnalysisThermalVariableConstants.ConversionTemperature, i);
                    double oneOverConvTemp = double.NaN;
                    if (!double.IsNaN(convTemp))
                    {
                        convTemp -= -273.15;
                        oneOverConvTemp = convTemp == 0 ? double.NaN : 1 / convTemp;
                    }
                    rm.SetValue(AnalysisThermalVariableConstants.OneOverConversionTemp, i, oneOverConvTemp, FromExperiment.Yes);
                }
            }
        }

        /// <summary>
        /// Maps each input's model InputZoneId to the temperature at which that input's ramp-1
        /// thermal zone reaches ConversionLevel. Inputs without the model or without that zone are
        /// skipped, and a repeated InputZoneId makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<Guid, double> buildConversionZoneDictionary(List<IResultsFile> results, Guid modelId)
        {
            Dictionary<Guid, double> retval = new Dictionary<Guid, double>();
            foreach (IResultsFile rf in results)
            {
                AnalysisModel usingModel;
                if (analysisHelper.TryGetModelGivenId(rf, modelId, out usingModel))
                {
                    // find a thermal analysis zone and get its whole curve Tc
                    IResultsZone rz = analysisHelper.FindProcRamp(rf, ProcedureType.AnalysisThermal, 1);
                    if (rz != null)
                    {
                        // Two interpolations: first the reaction time at which conversion equals
                        // ConversionLevel (for example 0.25), then the Temperature at that time.
                        double time = analysisHelper.quickInterpolate(rz.Matrix, AnalysisThermalVariableConstants.ReactionConversion, AnalysisThermalVariableConstants.ReactionTime, this.ConversionLevel);
                        double tempC = analysisHelper.quickInterpolate(rz.Matrix, AnalysisThermalVariableConstants.ReactionTime, VariableConstants.Temperature, time);
                        retval.Add(usingModel.InputZoneId, tempC);
                    }
                }
            }
            return retval;
        }

        private void addData(Guid modelId, ResultsMatrix rm, List<IResultsFile> results)
        {
            // These three are added without a ContainsVariable check, while the conversion columns
            // below are added only if missing.
            rm.AddVariable(AnalysisThermalVariableConstants.OneOverPeakMaxTemp);
            rm.AddVariable(AnalysisThermalVariableConstants.OneOverOnsetTemp);
            rm.AddVariable(AnalysisThermalVariableConstants.LogHeatingRate);
            if (KineticsMode == KineticsTempType.Conversion)
            {
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.ReferenceConversion))
                    rm.AddVariable(AnalysisThermalVariableConstants.ReferenceConversion);
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.ConversionTemperature))
                    rm.AddVariable(AnalysisThermalVariableConstants.ConversionTemperature);
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.OneOverConversionTemp))
                    rm.AddVariable(AnalysisThermalVariableConstants.OneOverConversionTemp);
            }

            // Built in every mode but read only in conversion mode, where each row's
            // AnalyzedStepId is looked up among the InputZoneId keys.
            Dictionary<Guid, double> conversionDictionary = buildConversionZoneDictionary(results, modelId);

            int count = rm.PointCount;

            // assign a common heating rate for kinetics-friendly transformations            
            if (!rm.ContainsVariable(VariableConstants.HeatingRate))
            {
                rm.AddVariable(VariableConstants.HeatingRate);
            }
            if (rm.ContainsVariable(AnalysisThermalVariableConstants.ConversionHeatingRate))
            {
                for (int i = 0; i < count; i++)
                {
                    double hr = rm.GetDouble(AnalysisThermalVariableConstants.ConversionHeatingRate, i);
                    rm.SetValue(VariableConstants.HeatingRate, i, hr, FromExperiment.Yes);
                    // Dividing by 1/60 multiplies by 60, so hr = 1/6 gives log10(10) = 1. A zero
                    // or negative hr gives -Infinity or NaN from Math.Log10.
                    rm.SetValue(AnalysisThermalVariableConstants.LogHeatingRate, i, Math.Log10(hr / 0.016666666666666666), FromExperiment.Yes);
                }
            }

            for (int i = 0; i < count; i++)
            {
                // Despite its name, tempC holds the temperature plus 273.15; the zero test keeps
                // the reciprocal from becoming infinite.
                double tempC = rm.GetDouble(AnalysisVariableConstants.PeakMaxTemperature, i) - -273.15;
                double oneOverPeakMaxTemp = tempC == 0 ? double.NaN : 1 / tempC;
                rm.SetValue(AnalysisThermalVariableConstants.OneOverPeakMaxTemp, i, oneOverPeakMaxTemp, FromExperiment.Yes);

                double tempOnC = rm.GetDouble(VariableConstants.OnsetTemperature, i) - -273.15;
                double oneOverOnsetTemp = tempOnC == 0 ? double.NaN : 1 / tempOnC;
                rm.SetValue(AnalysisThermalVariableConstants.OneOverOnsetTemp, i, oneOverOnsetTemp, FromExperiment.Yes);

                // ReferenceConversion gets the same level on every row; the level is also stored
                // as a zone scalar below.
                rm.SetValue(AnalysisThermalVariableConstants.ReferenceConversion, i, ConversionLevel, FromExperiment.Yes);
                if (KineticsMode == KineticsTempType.Conversion)
                {
                    Guid usedGuid = rm.GetGuid(VariableConstants.AnalyzedStepId, i);
                    // A row whose step has no dictionary entry gets NaN for both the conversion
                    // temperature and its reciprocal.
                    double convTempC = conversionDictionary.ContainsKey(usedGuid) ? conversionDictionary[usedGuid] : double.NaN;
                    rm.SetValue(AnalysisThermalVariableConstants.ConversionTemperature, i, convTempC, FromExperiment.Yes);

                    double oneOverConvTemp = double.NaN;
                    if (!double.IsNaN(convTempC))
                    {
                        convTempC -= -273.15;
                        oneOverConvTemp = convTempC == 0 ? double.NaN : 1 / convTempC;
                    }
                    rm.SetValue(AnalysisThermalVariableConstants.OneOverConversionTemp, i, oneOverConvTemp, FromExperiment.Yes);
                }
            }

            // The sort comes after every per-row value is written, so each derived value moves
            // with its row.
            rm.Sort(AnalysisVariableConstants.PeakMaxTemperature, false);
            rm.Zone.ScalarPool.MainBucket.Add(AnalysisThermalScalarIds.ReferenceConversion);
            rm.Zone.ScalarPool.MainBucket[AnalysisThermalScalarIds.ReferenceConversion].SetNumericValue(ConversionLevel);

            rm.Zone.ScalarPool.MainBucket.Add(AnalysisThermalScalarIds.KineticsTempType);
            // The mode is stored as its integer enum value alongside the reference conversion
            // scalar.
            rm.Zone.ScalarPool.MainBucket[AnalysisThermalScalarIds.KineticsTempType].SetValue((int)KineticsMode);
        }

        /// <summary>
        /// Returns the matrix column indices whose variable's unit type id equals tempUnitsId, in
        /// column order.
        /// </summary>
        private List<int> buildTemperatureVariableIndexList(ResultsMatrix rm)
        {
            List<int> retval = new List<int>();
            for (int i = 0; i < rm.VariableCount; i++)
            {
                Guid varGuid = rm.GetVariable(i);
                Variable repVar = VariablesManager.Instance.FindVariable(varGuid);
                UnitType repUnitType = repVar.UnitType;
                if (repUnitType.Id == tempUnitsId)
                    retval.Add(i);
            }
            return retval;
        }
        #endregion
    }
}
