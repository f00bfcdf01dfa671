/*
 * Generates synthetic kinetics results from a kinetics analysis. A modal dialog first fills
 * ConvParam. Each source file is then read for its fitted reaction parameters, and a new analysis
 * results file is built whose zones depend on ConvParam.ConvType. Isothermal modes add conversion
 * and unreacted fraction against reaction time at one or more temperatures. Isoconversion modes
 * add the time to reach one or more conversions across the fitted temperature range, followed by
 * one rate-constant-versus-temperature zone. ConvParam is shared state: the dialog writes it,
 * KineticsHelper.fetchKinetics refreshes it per file, and the zone builders and FileNameModifier
 * read it, so the dialog must run before any conversion.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using CalroVex.Common.Analysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Kinetics Conversion class.
    /// </summary>
    public class KineticsConversionTransformation : ThermalTransformBase
    {
        /// <summary>
        /// Conversion fraction used as the end point of each isothermal time axis: the axis runs
        /// from zero up to the time the model predicts for 99.9% conversion.
        /// </summary>
        private const double FinalConversion = 0.999;

        #region Constructors

        public KineticsConversionTransformation()
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// Fixed key string kept out of localization, unlike TransformationName, which comes from
        /// resources.
        /// </summary>
        [Localizable(false)]
        public override string Type => "KineticsConversionTransformation";

        /// <inheritdoc />
        public override string TransformationName => Resources.TransformationNameKineticsConversion;

        /// <inheritdoc />
        protected override bool HasForm => true;

        /// <inheritdoc />
        protected override Form CreateForm() => new KineticsConversionTransformForm(this);

        /// <inheritdoc />
        protected override ProcedureType SourceProcType => ProcedureType.DSCKinetics;

        /// <summary>
        /// Formats a conversion fraction (0 to 1) as a percentage, optionally followed by "%".
        /// </summary>
        private static string FormatConv(double conversion, bool withUnits)
        {
            // The "0.#" format keeps at most one decimal, so 0.1234 becomes "12.3" and 0.5 becomes
            // "50".
            string value = (conversion * 100.0).ToString("0.#");
            return withUnits ? value + "%" : value;
        }

        /// <summary>
        /// Formats a temperature rounded to a whole degree, optionally followed by "°C".
        /// </summary>
        private static string IntFormatTemp(double temperature, bool withUnits)
        {
            // Math.Round on a double rounds midpoints to even, so 149.6 gives "150" and 150.5
            // gives "150".
            string value = Math.Round(temperature).ToString("0");
            return withUnits ? value + "°C" : value;
        }

        /// <inheritdoc />
        public override string FileNameModifier
        {
            get
            {
                // Builds the name suffix from the current ConvParam, so it reflects the last
                // dialog settings. Conversions are written without "%" and temperatures with "°C";
                // for example, IsoConv with Conversion 0.5 inserts "50" into its resource format.
                switch (ConvParam.ConvType)
                {
                    case KineticsConversionType.IsoConv: 
                        // Any ConvType not matched below falls back to the generic kinetics
                        // conversion suffix.
                        return string.Format(Resources.FileNameModifierKinConverIsoConv, FormatConv(ConvParam.Conversion, false));
                    case KineticsConversionType.IsoConvRange: 
                        string fileNameIsoConvRange = string.Format(Resources.FileNameModifierKinConverIsoConvRange, 
                            FormatConv(ConvParam.InitialConv, false), FormatConv(ConvParam.FinalConv, false));
                        return fileNameIsoConvRange;
                    case KineticsConversionType.IsoTemp: 
                        return string.Format(Resources.FileNameModifierKinConverIsoTemp, IntFormatTemp(ConvParam.Temperature, true));
                    case KineticsConversionType.IsoTempRange:
                        string fileNameIsoTempRange = string.Format(Resources.FileNameModifierKinConverIsoTempRange, 
                            IntFormatTemp(ConvParam.InitialTemp, true), IntFormatTemp(ConvParam.FinalTemp, true));
                        return fileNameIsoTempRange;
                    default: 
                        return Resources.FileNameModifierKineticsConversion;
                }
            }
        }
        #endregion

        /// <inheritdoc/>
        protected override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices)
        {
            var resultsFiles = new List<IResultsFile>();
            // stepIndices is not used; doConversion runs with its default step index of -1, and a
            // cancelled dialog yields an empty list.
            if (queryForm())
            {
                var resultsFile = doConversion(rf);
                if (resultsFile != null)
                    resultsFiles.Add(resultsFile);
            }
            return resultsFiles;
        }

        /// <inheritdoc/>
        public override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices, out int baseFileIndex)
        {
            baseFileIndex = 0; //hint may be updated later
            var resultsFiles = new List<IResultsFile>();
            if (queryForm())
            {
                var resultsFile = doConversion(rf);
                if (resultsFile != null)
                    resultsFiles.Add(resultsFile);
            }
            return resultsFiles;
        }

        /// <inheritdoc/>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            var resultsFiles = new List<IResultsFile>();
            baseFileIndex = 0; //hint may be updated later
            // The pre-fetch happens only for a single file, before the dialog opens, so the dialog
            // can start from that file's fitted parameters; with several files, ConvParam keeps
            // whatever it held before.
            if (results.Count == 1)
            {
                //Fetch (cache) kinetic reaction parameters to ensure that a new result file is generated
                KineticsHelper.fetchKinetics(results[0], ConvParam, ConversionModelSource, -1);
                Trace.WriteLine(" ConvParam.TempMin: " + ConvParam.TempMin.ToString() + " ConvParam.TempMax: " + ConvParam.TempMax.ToString());
            }

            // The dialog is shown once, and the same settings apply to every file in the loop;
            // doConversion refetches kinetics per file, so temperature limits can differ between
            // outputs.
            if (queryForm())
            {
                foreach(var rf in results)
                {
                    var resultsFile = doConversion(rf);
                    if (resultsFile != null)
                    {
                        // Each output gets its own name built from the source file name and the
                        // shared suffix, so outputs from different sources stay distinguishable.
                        var filename = "[override]" + rf.Name + " " +FileNameModifier;
                        resultsFile.FullFileName = filename;
                        resultsFiles.Add(resultsFile);
                    }
                }
                AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";
            }
            return resultsFiles;
        }

        /// <inheritdoc/>
        protected override List<System.Guid> ModelList => ConversionModelSource;

        /// <summary>
        /// Shared state for the whole transform; protected so derived classes can preset ConvType
        /// in their constructors before the dialog reads it.
        /// </summary>
        protected ConversionParameters ConvParam = new ConversionParameters();

        /// <summary>
        /// Model ids searched for kinetics, exposed through ModelList and passed to fetchKinetics;
        /// CanTransform checks them in this order.
        /// </summary>
        private readonly List<System.Guid> ConversionModelSource = new List<Guid>()
        {
            AnalysisModels.ASTMKinetics, AnalysisModels.BDKinetics, AnalysisModels.Arrhenius, AnalysisModels.FlynnWallKinetics,
        };

        /// <summary>
        /// Order matters: the builders index it as 0 time, 1 conversion, 2 unreacted.
        /// </summary>
        private readonly Guid[] ConversionVariables =
        {
            AnalysisThermalVariableConstants.ReactionTime, AnalysisThermalVariableConstants.ReactionConversion, AnalysisThermalVariableConstants.ReactionUnreacted,
        };

        /// <summary>
        /// Index 0 is the temperature column and index 1 the time-to-conversion column.
        /// </summary>
        private readonly Guid[] ConversionTimeVariables =
        {
            VariableConstants.Temperature, AnalysisThermalVariableConstants.ReactionTime,
        };

        /// <summary>
        /// Index 0 is the temperature column and index 1 the rate constant column.
        /// </summary>
        private readonly Guid[] RateConstantVariables =
        {
            VariableConstants.Temperature, AnalysisThermalVariableConstants.RateConstant,
        };

        /// <summary>
        /// Display the configuration dialog
        /// </summary>
        /// <returns>true if ok pressed, false otherwise</returns>
        protected virtual bool queryForm()
        {
            // ConvParam is passed as the state for both delegates. The form's QueryForm result is
            // cast to bool, and the third delegate supplies the result from
            // ICommon_Analysis_ModalDialogDefaultResultProvider instead of the form.
            return (bool) DialogWrapper.ShowDialog(
                () => (KineticsConversionTransformForm) CreateForm(),
                (dlg, convParam) => dlg.QueryForm(convParam),
                convParam => (bool) ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_ThermalTransforms_KineticsConversionTransformation_GetResultsForQueryForm(convParam),
                ConvParam);
        }

        private IResultsFile doConversion(IResultsFile rfSrc, int stepIndex = -1)
        {
            // Refreshes ConvParam from this source file's kinetics model; TempMin and TempMax read
            // by the isoconversion builders come from here.
            KineticsHelper.fetchKinetics(rfSrc, ConvParam, ConversionModelSource, stepIndex);
            Trace.WriteLine("doConversion() fetchKinetics TempMin: " + ConvParam.TempMin.ToString() + " TempMax: " + ConvParam.TempMax.ToString());
            // The new file starts empty; a ConvType matching no case below returns it with no
            // zones.
            IResultsFile rf = new AnalysisResultsFile(false, true);
            switch (ConvParam.ConvType)
            {
                case KineticsConversionType.IsoTemp:
                    addIsoThermConversion(rf, ConvParam.Temperature, ConvParam.LogFlag, ConvParam.NumPoints);
                    break;
                case KineticsConversionType.IsoTempRange:
                    // Min, Max and Abs make the range independent of entry order and step sign;
                    // for example, 150 to 100 with step -25 still runs 100, 125, 150.
                    var initialTemp = Math.Min(ConvParam.InitialTemp, ConvParam.FinalTemp);
                    var finalTemp = Math.Max(ConvParam.InitialTemp, ConvParam.FinalTemp);
                    var tempStep = Math.Abs(ConvParam.TempStep);
                    // Temperatures at or below absolute zero (-273.15 °C) are skipped rather than
                    // ending the loop, so a range starting below it still produces the later
                    // zones.
                    for (double temp = initialTemp; temp <= finalTemp; temp += tempStep)
                        if (temp > -273.15)
                            addIsoThermConversion(rf, temp, ConvParam.LogFlag, ConvParam.NumPoints);
                    break;
                case KineticsConversionType.IsoConv:
                    addIsoConversionTime(rf, ConvParam.Conversion, ConvParam.LogFlag, ConvParam.NumPoints);
                    AddRateContant(rf, ConvParam.NumPoints);
                    break;
                case KineticsConversionType.IsoConvRange:
                    // i counts completed steps so each conversion is recomputed from the minimum
                    // instead of accumulated.
                    int i = 0;
                    double finalConv = Math.Max(ConvParam.InitialConv, ConvParam.FinalConv);
                    double convStep = Math.Abs(ConvParam.ConvStep);
                    double initialConv = Math.Min(ConvParam.InitialConv, ConvParam.FinalConv);
                    // do-while guarantees at least one zone, even when InitialConv equals
                    // FinalConv. For example, 0.5 and 0.25 with step 0.125 give 0.25, 0.375 and
                    // 0.5.
                    do
                    {
                        addIsoConversionTime(rf, initialConv, ConvParam.LogFlag, ConvParam.NumPoints);
                        initialConv = Math.Min(ConvParam.InitialConv, ConvParam.FinalConv) + ++i*convStep;
                    } while (initialConv <= finalConv);
                    // Added once after all isoconversion zones, since it depends only on
                    // temperature and not on conversion.
                    AddRateContant(rf, ConvParam.NumPoints);
                    break;
            }
            AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";
            return rf;
        }

        /// <inheritdoc />
        protected override bool CanTransform(IResultsFile results, int index)
        {
            // A file qualifies when it has a kinetics procedure and one of the listed models has a
            // reaction model no higher than FlynnWall.
            if (analysisHelper.HasProcRamp(results, SourceProcType, SourceRampType))
            {
                // Returns true on the first listed model that is present and passes; the order
                // only affects which model decides first.
                foreach (var modelId in ModelList)
                {
                    AnalysisModel model;
                    if (analysisHelper.TryGetModelGivenId(results, modelId, out model))
                    {
                        // A model whose step carries no kinetics is passed over, and the search
                        // continues with the next id.
                        if (model.Step is IHasKinetics kinetics)
                        if (!((ReactionModel)kinetics.ReactionModel > ReactionModel.FlynnWall))
                            return true;
                    }

                }
            }
            return false;
        }

        /// <inheritdoc />
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Every file must qualify, and one failure rejects the whole list; an empty list
            // returns true.
            foreach (var rf in results)
            {
                if (analysisHelper.HasProcRamp(rf, SourceProcType, SourceRampType))
                {
                    bool isModelFound = false;
                    // The break sits in the TryGetModelGivenId block, so only the first model id
                    // present in the file is examined. That model's reaction model alone sets
                    // isModelFound.
                    foreach (var modelId in ModelList)
                    {
                        AnalysisModel model;
                        if (analysisHelper.TryGetModelGivenId(rf, modelId, out model))
                        {
                            if (model.Step is IHasKinetics kinetics)
                            if (!((ReactionModel)kinetics.ReactionModel > ReactionModel.FlynnWall))
                                {
                                    isModelFound = true;
                                }
                                break;
                        }
                    }
                    if (!isModelFound)
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        private void addIsoThermConversion(IResultsFile rf, double temp, bool logFlag, int numPts)
        {

            // The rate constant at this temperature scales the time axis onto the model integral.
            double rateConst = KineticsHelper.RateConstant(ConvParam, temp);
            IResultsZone rz = rf.AddZone(ProcedureType.AnalysisThermal, false, false);
            rz.RampType = (int)AnalysisThermalRampType.ConversionIso;
            ResultsMatrix rm = rz.Matrix;
            
            string tempStr = analysisHelper.BuildTemperatureLabel(temp);
            rz.Name = string.Format(Resources.ConversionTransformationIsoTempZone, tempStr);

            foreach (var varId in ConversionVariables)
                rm.AddVariable(varId);

            // PointCount is set after the variables are added and before any values, so every
            // column is sized to numPts.
            rm.PointCount = numPts;

            var timeIndex = rm.GetVariableIndex(ConversionVariables[0]);
            var convIndex = rm.GetVariableIndex(ConversionVariables[1]);                
            var unreactedIndex = rm.GetVariableIndex(ConversionVariables[2]);
            // Time to reach FinalConversion at this temperature, used as the last point of the
            // generated reaction time column.
            double finishTime = KineticsHelper.ConversionTime(ConvParam, temp, FinalConversion);
            KineticsHelper.GenerateRxnTime(rm, logFlag, finishTime);
            // The spline maps the model integral value back to conversion, so each time point
            // converts as conversion = spline(k·t).
            CubicSpline spline = KineticsHelper.GetInversionModelIntegralsSpline(ConvParam);
            for (int i = 0; i < numPts; i++)
            {
                // Reads back the time column GenerateRxnTime wrote; for example, k 0.02 and t 50
                // interpolate the spline at 1.0.
                double conversion = spline.Interpolate(rateConst * rm.GetDouble(timeIndex, i));
                double unReacted = 1 - conversion;
                rm.SetValue(unreactedIndex, i, unReacted, FromExperiment.Yes);
                rm.SetValue(convIndex, i, conversion, FromExperiment.Yes);                
            }           
                      
        }

        private void addIsoConversionTime(IResultsFile rf, double conversion, bool logFlag, int numPts)
        {

            IResultsZone rz = rf.AddZone(ProcedureType.AnalysisThermal, false, false);
            ResultsMatrix rm = rz.Matrix;
            
            rz.Name = string.Format(Resources.IsoConversionPlotConvTimeZoneName, conversion.ToString("F3"));

            foreach (var varId in ConversionTimeVariables)
                rm.AddVariable(varId);

            rm.PointCount = numPts;

            // The temperature range comes from the last fetchKinetics call, not from the dialog.
            var tempMax = ConvParam.TempMax;
            var tempMin = ConvParam.TempMin;
            // LogFlag controls the spacing of the temperature points here, whereas the
            // rate-constant zone always uses false.
            var tempVector = KineticsHelper.GenerateVector(tempMin, tempMax, numPts, logFlag);   
            // The model integral for the target conversion is the same at every temperature, so it
            // is computed once outside the loop.
            var integral = KineticsHelper.GetModelIntegral(ConvParam, conversion);
            

            var tempIndex = rm.GetVariableIndex(ConversionTimeVariables[0]);
            var timeIndex = rm.GetVariableIndex(ConversionTimeVariables[1]);
            for (int i = 0; i < numPts; i++)
            {
                var temp = tempVector[i];
                var rateConst = KineticsHelper.RateConstant(ConvParam, temp);                     
                // Time to conversion is integral divided by rate constant; for example, integral
                // 0.5 and k 0.01 give 50.
                var convTime = integral/rateConst;         
                rm.SetValue(tempIndex, i, temp, FromExperiment.Yes);
                rm.SetValue(timeIndex, i, convTime, FromExperiment.Yes);
            }
        }

        private void AddRateContant(IResultsFile rf, int numPts)
        {
            IResultsZone rz = rf.AddZone(ProcedureType.AnalysisThermal, false, false);
            ResultsMatrix rm = rz.Matrix;

            rz.Name = Resources.IsoConversionPlotRateConstZoneName;

            foreach (var varId in RateConstantVariables)
                rm.AddVariable(varId);

            rm.PointCount = numPts;

            var tempMax = ConvParam.TempMax;
            var tempMin = ConvParam.TempMin;
            // Fixed linear spacing, regardless of LogFlag.
            var tempVector = KineticsHelper.GenerateVector(tempMin, tempMax, numPts, false);              

            var tempIndex = rm.GetVariableIndex(RateConstantVariables[0]);
            var rateConstIndex = rm.GetVariableIndex(RateConstantVariables[1]);
            for (int i = 0; i < numPts; i++)
            {
                var temp = tempVector[i];
                var rateConst = KineticsHelper.RateConstant(ConvParam, temp);
                rm.SetValue(tempIndex, i, temp, FromExperiment.Yes);
                rm.SetValue(rateConstIndex, i, rateConst, FromExperiment.Yes);
            }
        }

    }
}
