/*
 * An isoconversional kinetics transformation that needs three or more TGA results files, all
 * carrying the conversion kinetics model. It resets the conversion level to 0.05 and collects
 * temperature bounds from each file's model. It then asks for a level through a modal dialog, or
 * through a default-result provider when no dialog is shown. If a level is obtained, it builds one
 * analysis results file with a row per source file. addData fills each row with the time and
 * temperature at which that run reaches the level, the reciprocal absolute temperature, and the
 * log heating rate. The rows are then sorted by reciprocal temperature, renamed after the level,
 * and reduced to keepVarList for the chained Flynn-Wall model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Math = System.Math;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Only the list-of-files CanTransform overload can succeed. The single-step overloads always
    /// return false.
    /// </summary>
    public class TGAKineticsIsoConvTransformation : ThermalTransformBase
    {
        /// <summary>
        /// Holds a single model id. Transform reads element zero directly and also loops over the
        /// list, stopping at the first id present.
        /// </summary>
        private readonly List<Guid> kineticModelSource = new List<Guid>
        {
            AnalysisModels.KineticsConversionTGA
        };

        /// <summary>
        /// Names exactly the eight columns that addData guarantees to exist. Transform passes it to
        /// FilterVariables as the final step.
        /// </summary>
        private List<Guid> keepVarList = new List<Guid>
        {
            AnalysisThermalVariableConstants.ConversionTime,
            AnalysisThermalVariableConstants.ConversionTemperature,
            AnalysisThermalVariableConstants.OneOverConversionTemp,
            AnalysisThermalVariableConstants.ConversionHeatingRate,
            AnalysisThermalVariableConstants.ReferenceConversion,
            AnalysisThermalVariableConstants.KineticsTempUpper,
            AnalysisThermalVariableConstants.KineticsTempLower,
            AnalysisThermalVariableConstants.LogHeatingRate
        };

        [Localizable(false)]
        public override string Type => "TGAKineticsIsoConvTransformation";

        public override string FileNameModifier => Resources.FileNameModifierTGAKinetics;

        public override string TransformationName => Resources.TransformationNameTGAKinetics;

        protected override bool HasForm => true;

        protected override Form CreateForm()
        {
            return new TGAKineticsIsoConvTransformForm(this);
        }

        protected override InstrumentGeneral.ProcedureType SourceProcType =>
            InstrumentGeneral.ProcedureType.TGAStandard;

        protected override int SourceRampType => (int) AnalysisThermalRampType.TGAConversionRamp;

        protected override bool CanTransform(IResultsFile results, int index)
        {
            return false;
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        protected override List<Guid> ModelList => kineticModelSource;

        /// <summary>
        /// Reset to 0.05 at the start of each Transform and used to initialise the dialog. The
        /// chosen level is stored here, and addData reads it afterwards.
        /// </summary>
        public double ConversionLevel { get; set; }

        public override Guid ChainedAnalysisModel => AnalysisModels.FlynnWallKinetics;

        public override bool CanTransform(List<IResultsFile> results)
        {
            // Fewer than three files is refused before the base checks run.
            return (results.Count >= 3) && base.CanTransform(results);
        }

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            var ret = new List<IResultsFile>();
            // Stays -1 on every path; no input file is marked as the base.
            baseFileIndex = -1;

            IResultsFile analysisResults = null;
            //check model to  make sure that the temp ranges are overlapping of the results
            ConversionLevel = 0.05;
            // The seeds 0 and 1 are what the dialog receives when no file carries the model.
            // Otherwise each file's third input parameter raises the maximum and its fourth lowers
            // the minimum.
            var maxTempOfConvModels = 0.0;
            var minTempOfConvModels = 1.0;
            foreach (var iResult in results)
            {
                var modelExists =
                    analysisHelper.TryGetModelGivenId(iResult, kineticModelSource[0], out var kineticsModel);

                if (modelExists)
                {
                    maxTempOfConvModels = Math.Max(maxTempOfConvModels, kineticsModel.InputParameters[2].Value);
                    minTempOfConvModels = Math.Min(minTempOfConvModels, kineticsModel.InputParameters[3].Value);
                }
            }

            // The wrapper either shows the form, initialised with the current ConversionLevel, or
            // asks the default-result provider. Both receive the two bounds collected above.
            // Returning default yields (false, 0), which leads to an empty result list.
            var (displayResult, level) =
                CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper
                    .ShowDialog<TGAKineticsIsoConvTransformForm, double, double, (bool displayResult, double level)
                    >(() => (TGAKineticsIsoConvTransformForm) CreateForm(),
                        d => d.ConversionLevel = ConversionLevel,
                        (dlg, min, max) =>
                        {
                            if (dlg.QueryForm(min, max))
                            {
                                return (true, dlg.ConversionLevel);
                            }
                            return default;
                        },
                        (min, max) =>
                    CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance.Get().Get<Common.Analysis
                            .ICommon_Analysis_ModalDialogDefaultResultProvider>()
                        .CommonComponents_Analysis_ThermalTransforms_TGAKineticsIsoConvTransformation_GetConversionLevel(
                            min, max), maxTempOfConvModels, minTempOfConvModels);

            if (displayResult)
            {
                ConversionLevel = level;
                foreach (var id in kineticModelSource)
                {
                    if (analysisHelper.HasAnalysisModel(results, id))
                    {
                        // The new file is tagged with the isoconversion ramp type rather than
                        // SourceRampType.
                        analysisResults = analysisHelper.BuildAnalysisResultsFile(results, id,
                            SourceProcType, (int) AnalysisThermalRampType.TGAConversionIso,
                            TransformationName);
                        // The transaction covers the column additions and row writes in addData
                        // and is disposed when the break leaves the block.
                        using var trans = Transaction.On(analysisResults[0].Matrix);
                        addData(analysisResults[0].Matrix, results);
                        break;
                    }
                }
            }

            if (analysisResults != null)
            {
                AdditionalTextForResultsLog = null; // no additional text needed

                // Sorting runs after addData so that every row's reciprocal temperature is already
                // set.
                analysisResults[0].Matrix.Sort(AnalysisThermalVariableConstants.OneOverConversionTemp, false);
                // The name is built from the stored level formatted with DoubleFormatter, followed
                // by " Conversion".
                analysisResults.FullFileName = "[override]" + TransformationName + " " +
                                               DoubleFormatter.Format(ConversionLevel,
                                                   DoubleFormatter.DoubleFormat.General, 8, 3) + " Conversion";
                FilterVariables(analysisResults[0].Matrix, keepVarList);
                ret.Add(analysisResults);
            }

            return ret;
        }

        /// <summary>
        /// Row thisIdx of analysisMat is treated as belonging to results[thisIdx], so the analysis
        /// file must list its rows in the same order as results. A file with no matching ramp
        /// leaves its row unfilled, but the index still advances so later rows stay aligned.
        /// </summary>
        private void addData(ResultsMatrix analysisMat, List<IResultsFile> results)
        {
            // Each column is added only if missing, so the later SetValue and GetDouble calls
            // always find their column.
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.ConversionTime))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.ConversionTime);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.ConversionTemperature))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.ConversionTemperature);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.OneOverConversionTemp))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.OneOverConversionTemp);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.ConversionHeatingRate))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.ConversionHeatingRate);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.ReferenceConversion))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.ReferenceConversion);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.KineticsTempUpper))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.KineticsTempUpper);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.KineticsTempLower))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.KineticsTempLower);
            if (!analysisMat.ContainsVariable(AnalysisThermalVariableConstants.LogHeatingRate))
                analysisMat.AddVariable(AnalysisThermalVariableConstants.LogHeatingRate);

            var thisIdx = 0;
            foreach (var subResult in results)
            {
                var fileName = analysisMat.GetString(VariableConstants.AnalyzedFileName, thisIdx);
                var procRamp = analysisHelper.FindProcRamp(subResult, SourceProcType, SourceRampType, false);
                if (procRamp != null)
                {
                    analysisMat.SetValue(AnalysisThermalVariableConstants.ReferenceConversion, thisIdx,
                        ConversionLevel, FromExperiment.No);

                    // add max and min temp of the current file
                    analysisMat.SetValue(AnalysisThermalVariableConstants.KineticsTempUpper, thisIdx,
                        procRamp.Matrix.GetMax(VariableConstants.Temperature), FromExperiment.No);
                    // The upper and lower limits come from the ramp's whole temperature column,
                    // whether or not the conversion level is reached.
                    analysisMat.SetValue(AnalysisThermalVariableConstants.KineticsTempLower, thisIdx,
                        procRamp.Matrix.GetMin(VariableConstants.Temperature), FromExperiment.No);

                    //find the temperature and time
                    var time = analysisHelper.quickInterpolate(procRamp.Matrix,
                        AnalysisThermalVariableConstants.ReactionConversion,
                        AnalysisThermalVariableConstants.ReactionTime,
                        ConversionLevel);
                    // NaN means the interpolation found no time for this level in the run. Time,
                    // temperature and reciprocal temperature are then all left unset for that row.
                    if (!double.IsNaN(time))
                    {
                        analysisMat.SetValue(AnalysisThermalVariableConstants.ConversionTime, thisIdx, time,
                            FromExperiment.No);
                        //now find the temperature
                        var temperature = analysisHelper.quickInterpolate(procRamp.Matrix,
                            AnalysisThermalVariableConstants.ReactionTime,
                            VariableConstants.Temperature,
                            time);
                        if (!double.IsNaN(temperature))
                        {
                            analysisMat.SetValue(AnalysisThermalVariableConstants.ConversionTemperature, thisIdx,
                                temperature, FromExperiment.No);

                            //this thermodynamics calc needs K
                            const double toK = 273.15;
                            // Example: 226.85 °C gives 500 K, and 1/500 = 0.002 is stored.
                            var currentTemp = temperature + toK;
                            // Only -273.15 °C gives zero here; it stores NaN instead of dividing
                            // by zero.
                            var oneOverTempK = currentTemp != 0 ? 1.0 / currentTemp : double.NaN;
                            analysisMat.SetValue(AnalysisThermalVariableConstants.OneOverConversionTemp, thisIdx,
                                oneOverTempK, FromExperiment.No);
                        }
                    }

                    // This check always passes, because the column was ensured at the top of the
                    // method. The heating rate itself is read from the row as already present in
                    // the matrix.
                    if (analysisMat.ContainsVariable(AnalysisThermalVariableConstants.ConversionHeatingRate))
                    {
                        // Dividing by 1/60 multiplies by 60. Example: a stored rate of 10 gives
                        // log10(600) ≈ 2.778. A zero rate gives negative infinity and a negative
                        // rate gives NaN.
                        const double min2Sec = 1.0 / 60.0;
                        var heatingRate = analysisMat.GetDouble(
                            AnalysisThermalVariableConstants.ConversionHeatingRate, thisIdx);
                        analysisMat.SetValue(AnalysisThermalVariableConstants.LogHeatingRate, thisIdx,
                            Math.Log10(heatingRate / min2Sec),
                            FromExperiment.No);
                    }
                }

                thisIdx++;
            }
        }
    }
}
