/*
 * Builds a temperature-lag calibration from several files: the onset temperatures of peaks run at
 * different heating rates are compared against a reference file the user picks, and the shift is
 * fitted against heating rate. Transform gathers the peak results into one file, asks the form for
 * the reference, writes TemperatureLag and ThermalResistance columns into that file's matrix, and
 * stores the fit's slope, intercept and reference rate as scalars. lagFromHeatingRate reads those
 * scalars back to give the lag for any rate, and BuildLagSpline fits a spline of a chosen column
 * against heating rate from the same calibration zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using Diag = System.Diagnostics;
using CalroVex.CommonComponents.Variables;
using Form = System.Windows.Forms.Form;

using CalroVex.Common.Analysis;



using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class TempLagTransformation : ThermalTransformBase
    {
        /// <summary>
        /// Column positions in peakSelected; the offset column stays empty until Transform fills it
        /// from the onset temperatures.
        /// </summary>
        const int iHeatRate = 0;
        const int iOnsetTemp = 1;
        const int iTempOffset = 2;

        readonly List<Guid> kineticModelSource = new List<Guid> { AnalysisModels.PeakIntegration, AnalysisModels.KineticsConversion };
        #region ResultsTransformation Overrides
        [Localizable(false)]
        public override string Type 
        {
            get
            {
                return "TempLagTransformation";
            }
        }
        public override string FileNameModifier { get { return Resources.FileNameModifierTempLagTransform; } }

        public override string TransformationName { get { return Resources.TransformationNameTempLagTransform; } }

        protected override bool HasForm { get { return true; } }
        protected override Form CreateForm() => new TempLagTransformForm(this);

        protected override InstrumentGeneral.ProcedureType SourceProcType { get { return InstrumentGeneral.ProcedureType.DSCStandard; } }

        protected override int SourceRampType { get { return (int)AnalysisThermalRampType.Undefined; } }

        /// <summary>
        /// Single-file and step-index requests are always refused; only the list overload below can
        /// accept input.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index) { return false; }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices) { return false; }

        /// <summary>
        /// At least two files are needed, since the lag is measured between files with different
        /// heating rates.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results) { return results.Count > 1; }

        protected override List<Guid> ModelList
        {
            get { return kineticModelSource; }
        }

        public bool CanUseConversion { get; set; }

        public KineticsTempType KineticsMode { get; set; }

        public double ConversionLevel { get; set; }


        #endregion

        #region Methods

        /// <remarks>
        /// The plan here is to create a new ramp zone that plots the original heating rate versus the offset
        /// The heating rate (and thus the Offset) will be relative to a reference zone.
        /// The first level calculation to perform was do a linear regression to determine the amount of
        /// the onset temperature shift that occurs per unit increase in heating rate
        /// this regression information will be stored as a ramp zone scalar.
        /// </remarks>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<IResultsFile> newResults = new List<IResultsFile>();
            // All results go into the one file returned, so the base index is always 0.
            baseFileIndex = 0;
            // the idea here is to not require kinetics data to be present, just onset data.

            IResultsFile peakfile = analysisHelper.BuildAnalysisResultsFile(results, AnalysisModels.PeakIntegration, InstrumentGeneral.ProcedureType.Analysis, (int)AnalysisThermalRampType.TempLagCal, TransformationName);
            ResultsMatrix peakmat = peakfile[0].Matrix;
            // The Guid.Empty entry gives peakSelected a third column to hold the offsets written
            // later at iTempOffset.
            List<Guid> peakVars = new List<Guid> { VariableConstants.HeatingRate, VariableConstants.OnsetTemperature, Guid.Empty };
            TAMatrix peakSelected = new TAMatrix(peakmat, peakVars, false);

            // The form receives the file-to-rate map with row 0 preselected and hands back the
            // chosen index and its rate; cancelling yields the default tuple, so ok is false and
            // an empty list is returned.
            Dictionary<String, Double> hrDic = buildRampRateDictionary(peakfile);
            (bool ok, int itemp, double heatRate) = DialogWrapper.ShowDialog<TempLagTransformForm, (bool, int, double)>(() => (TempLagTransformForm)CreateForm(), d =>
            {
                d.HrFiles = hrDic;
                d.ReferenceRow = 0;

            }, dlg => { if (dlg.QueryForm()) { return (true, dlg.ReferenceRow, dlg.HeatingRate); } else { return default; } }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_ThermalTransforms_TempLagTransformation_GetResultsForQueryForm());

            if (ok)
            {
                Diag.Trace.WriteLine("Selected Heating rate: " + heatRate.ToString());
                // The list names each file once, so the chosen entry is taken back to that file's
                // first row.
                if (itemp < hrDic.Count)
                {
                    // Keys are enumerated here in the same dictionary order the form used to fill
                    // its combo, so itemp picks the name the user saw.
                    string refFile = new List<string>(hrDic.Keys)[itemp];
                    // The name was read from this same matrix when the map was built, so the scan
                    // stops at the first row that carries it, and itemp becomes the row used for
                    // the reference onset temperature.
                    for (itemp = 0; peakmat.GetString(VariableConstants.AnalyzedFileName, itemp) != refFile; itemp++) { }
                }
                // 1st find the reference temperature
                double refTemp = peakSelected[itemp, iOnsetTemp];
                // next fill the offset column
                for (int i = 0; i < peakSelected.RowCount; i++)
                    peakSelected[i, iTempOffset] = peakSelected[i, iOnsetTemp] - refTemp;
                // Now fit the data in terms of the chosen reference heating rate (stored in the selected row)
                Polynomial p = new Polynomial(peakSelected, iHeatRate, iTempOffset, 2);
                AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";
                peakmat.AddVariable(AnalysisThermalVariableConstants.TemperatureLag);
                peakmat.AddVariable(AnalysisThermalVariableConstants.ThermalResistance);
                //When Reaction Kinetics are present in a file there will be a column containing the onset temperature slope
                bool hasSlope = peakmat.ContainsVariable(AnalysisVariableConstants.OnsetTemperatureSlope);
                // Rows of peakmat and peakSelected still line up here because the sort by heating
                // rate comes only after this loop.
                for (int i = 0; i < peakmat.PointCount; i++)
                {
                    peakmat.SetValue(AnalysisThermalVariableConstants.TemperatureLag, i, peakSelected[i, iTempOffset]);
                    double thermRes = 0.0;

                    if (hasSlope)
                    {
                        // Taking the absolute value makes the sign irrelevant: a slope of -0.5 or
                        // 0.5 gives a thermal resistance of 2.0, while a zero slope or a missing
                        // column leaves 0.0.
                        double Slope = Math.Abs(peakmat.GetDouble(AnalysisVariableConstants.OnsetTemperatureSlope, i));
                        thermRes = Slope != 0 ? 1.0 / Slope : 0.0;
                    }
                    peakmat.SetValue(AnalysisThermalVariableConstants.ThermalResistance, i, thermRes);
                }
                peakmat.Sort(VariableConstants.HeatingRate);
                newResults.Add(peakfile);
                // Coefficients[1] is stored as the slope and Coefficients[0] as the intercept,
                // which lagFromHeatingRate combines as slope * rate + offset.
                addScalars(peakfile[0].ScalarPool, p.Coefficients[1], p.Coefficients[0], heatRate);

                // Reads the just-stored scalars back for each input rate and traces the result as
                // a check on the fit.
                for (int i = 0; i < peakSelected.RowCount; i++)
                {
                    double checkVal = lagFromHeatingRate(peakfile[0], peakSelected[i, iHeatRate]);
                    Diag.Trace.WriteLine("HeatRate: " + peakSelected[i, iHeatRate].ToString() + " offset: " + checkVal.ToString());
                }
            }
            return newResults;

        }

        private void addScalars(ScalarPool sp, double slope, double offset, double heatRateRef)
        {
            ScalarBucket bucket = sp.MainBucket;
            bucket[AnalysisThermalScalarIds.TempLagRefRate].SetNumericValue(heatRateRef);
            bucket[AnalysisThermalScalarIds.TempLagSlope].SetNumericValue(slope);
            bucket[AnalysisThermalScalarIds.TempLagOffset].SetNumericValue(offset);
        }

        /// <summary>
        /// Returns 0.0 when either scalar is missing. With slope 0.2, offset -1.0 and a heating
        /// rate of 10, it returns 1.0.
        /// </summary>
        public static double lagFromHeatingRate(IResultsZone rz, double heatingRate)
        {
            ScalarBucket bucket = rz.ScalarPool.MainBucket;
            if (bucket.Contains(AnalysisThermalScalarIds.TempLagSlope) && bucket.Contains(AnalysisThermalScalarIds.TempLagOffset))
            {
                double slope = bucket[AnalysisThermalScalarIds.TempLagSlope].GetDouble();
                double offset = bucket[AnalysisThermalScalarIds.TempLagOffset].GetDouble();

                double yValue = slope * heatingRate + offset;
                return yValue;
            }
            return 0.0;
        }

        private Dictionary<String, Double> buildRampRateDictionary(IResultsFile rf)
        {
            Dictionary<String, Double> rrDic = new Dictionary<string, double>();
            ResultsMatrix mat = rf[0].Matrix;
            // Without both columns the map stays empty, and the form then shows no entries.
            if (mat.ContainsVariable(VariableConstants.HeatingRate) && mat.ContainsVariable(VariableConstants.AnalyzedFileName))
            {
                for (int i = 0; i < mat.PointCount; i++)
                {
                    String fileName = mat.GetString(VariableConstants.AnalyzedFileName, i);
                    double ratio = mat.GetDouble(VariableConstants.HeatingRate, i);
                    // If two rows share a file name, the later row's rate is kept.
                    rrDic[fileName] = ratio;
                }
            }
            return rrDic;
        }
        #endregion

        #region static utility methods
        /// <summary>
        /// Finds the first analysis zone of the temperature-lag calibration ramp, takes heating
        /// rate and the varId column from it, and fits a cubic spline of varId against heating
        /// rate. Returns false, leaving lagSpline null, when no such zone exists or a column is
        /// missing; otherwise it returns whether the spline fit succeeded.
        /// </summary>
        public static bool BuildLagSpline(IResultsFile rf, out CubicSpline lagSpline, Guid varId)
        {
            List<Guid> peakVars = new List<Guid> { VariableConstants.HeatingRate, varId };
            lagSpline = null;
            IResultsZone peakrz = null;
            foreach (IResultsZone rz in rf)
            {
                if (rz.ProcedureType == InstrumentGeneral.ProcedureType.Analysis &&
                   rz.RampType == (int)AnalysisThermalRampType.TempLagCal)
                {
                    peakrz = rz;
                    break;
                }
            }
            if (peakrz != null)
            {
                if (peakrz.Matrix.ContainsVariables(peakVars))
                {
                    TAMatrix peakSelected = new TAMatrix(peakrz.Matrix, peakVars, false);

                    int i = 0;
                    // Sorting puts equal heating rates next to each other, so one pass collapses
                    // each run of duplicates: the first row keeps the mean value and the rest are
                    // marked NaN.
                    peakSelected.Sort(0);
                    while (i < peakSelected.RowCount)
                    {
                        // Rows already marked NaN as duplicates, and any NaN rates from the data,
                        // are passed over.
                        if (double.IsNaN(peakSelected[i, 0]))
                        {
                            i++;
                            continue;
                        }
                        double cur = peakSelected[i, 0];
                        double sum = peakSelected[i, 1];
                        int j = 0;
                        for (int k = i + 1; k < peakSelected.RowCount; k++)
                        {
                            if (peakSelected[k, 0] != cur)
                            {
                                break;
                            }
                            sum += peakSelected[k, 1];
                            peakSelected[k, 0] = double.NaN;
                            j++;
                        }
                        if (j > 0)
                        {
                            // For rates 5, 5 and 10 with values 1, 3 and 4, the first row becomes
                            // (5, 2), the second is marked and dropped, and (10, 4) stays
                            // unchanged.
                            peakSelected[i, 1] = sum / (j + 1);
                        }
                        i++;
                    }
                    // After the marked rows are removed, the spline gets each heating rate once.
                    peakSelected.RemoveNaN();
                    lagSpline = new CubicSpline(peakSelected, 0, 1);
                    return lagSpline.Succeeded;
                }
            }
            return false;
        }
        #endregion
    }
}
