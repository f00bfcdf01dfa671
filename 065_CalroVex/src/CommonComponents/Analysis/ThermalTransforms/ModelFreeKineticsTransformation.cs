/*
 * Runs the model-free kinetics transform over two or more results files that each hold a
 * conversion ramp or a TGA conversion ramp. After a parameter dialog is accepted, one source zone
 * is taken from each file and handed to an MFKMatrixSet using the Nonlin2 calculation, and one
 * matrix is added per evenly spaced conversion level. The Ea zone is then written, which also
 * builds the Ea and ln A' splines that the later rate and isothermal zones interpolate, so it must
 * come before them. All zones go into one new results file, and the parameters are held in a
 * static object shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System.ComponentModel;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.Common.Analysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public class ModelFreeKineticsTransformation : ThermalTransformBase
    {
        [Localizable(false)]
        public override string Type
        {
            get
            {
                return "ModelFreeKineticsTransformation";
            }
        }

        public override string FileNameModifier
        {
            get
            {
                return Resources.FileNameModifierModelFreeKinetics;
            }
        }

        public override string TransformationName
        {
            get
            {
                return Resources.TransformationNameModelFreeKinetics;
            }
        }

        protected override bool HasForm { get { return true; } }

        protected override Form CreateForm() => new ModelFreeKineticsTransformForm(this);

        protected override ProcedureType SourceProcType
        {
            get { return ProcedureType.Analysis; }
        }

        protected override int SourceRampType
        {
            get { return (int)sourceRampType; }
        }

        /// <summary>
        /// Single-file and step-index inputs are always refused, so only the list overload below
        /// can accept input.
        /// </summary>
        protected override bool CanTransform(IResultsFile results, int index)
        {
            return false;
        }

        public override bool CanTransform(List<IResultsFile> results)
        {
            // every file must hold a conversion ramp or a TGA conversion ramp
            return canTransform(results, AnalysisThermalRampType.ConversionRamp) || canTransform(results, AnalysisThermalRampType.TGAConversionRamp);
        }

        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {                
                ResultsDocDefaultViews docdefview = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph);                
                return docdefview;
            }
        }

        /// <summary>
        /// Given a set of source files, perform the model free kenetics transformation. 
        /// </summary>
        /// <param name="results"></param>
        /// <param name="baseFileIndex"></param>
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            List<IResultsFile> newfiles = new List<IResultsFile>();
            baseFileIndex = 0;
            // Stays Undefined if neither ramp type is found; when both are present the TGA check
            // runs second and wins.
            sourceRampType = AnalysisThermalRampType.Undefined; 

            // if conversion ramps exist, use them
            if (canTransform(results, AnalysisThermalRampType.ConversionRamp))
                sourceRampType = AnalysisThermalRampType.ConversionRamp;

            // TGA conversion ramps take precedence when present
            if (canTransform(results, AnalysisThermalRampType.TGAConversionRamp))
                sourceRampType = AnalysisThermalRampType.TGAConversionRamp;

            // Because mfkParam is static, it is filled from files only on the first run; later
            // runs start from whatever the dialog last left in it.
            if (!mfkParam.IsInit)
                mfkParam.InitFromFiles(results, sourceRampType);

			// The form receives the shared mfkParam and edits it in place; the last delegate gets
			// its answer from the registered default-result provider. A false result skips all
			// work, and an empty list is returned.
			bool result = DialogWrapper.ShowDialog(() => (ModelFreeKineticsTransformForm)CreateForm(),
								 (ModelFreeKineticsTransformForm d) => { d.MfkParam = mfkParam; },
								 dlg => dlg.QueryForm(),                                
                                 () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_ThermalTransforms_ModelFreeKineticsTransformation_GetResultsForQueryForm());
            if (result)
            {
                // the combined MFK result transformed file
                IResultsFile rf = new ResultsFile(true, true);
                rf.FullFileName = "[override]" + TransformationName;
                newfiles.Add(rf);

                List<IResultsZone> rzList = new List<IResultsZone>();
                // for each source document, find the specific source zones and add to local params
                foreach (IResultsFile sourceFile in results)
                {
                    // Zones are gathered in file order; MFKMatrixSet then keeps only those that
                    // pass its own conversion-ramp test and whose conversion-temperature spline
                    // succeeded.
                    var sourceZone = analysisHelper.FindProcRamp(sourceFile, SourceProcType, SourceRampType, true);
                    rzList.Add(sourceZone);
                }

                #region Create a result set based on the source zones
                var mfkm = new MFKMatrixSet(rzList, MFKCalcType.Nonlin2);
                
                // add zones from the lower limit to upper limit with the conversion increment added each cycle
                var convIncr = (mfkParam.UpperConversion - mfkParam.LowerConversion) / mfkParam.NumIntervals;
                // The loop is inclusive, so NumIntervals + 1 levels are added. For example, Lower
                // 0.1, Upper 0.9 and NumIntervals 8 give an increment of 0.1 and nine levels: 0.1,
                // 0.2, … 0.9.
                for (var x = 0; x <= mfkParam.NumIntervals; x++)
                {
                    double conv = mfkParam.LowerConversion + (x * convIncr);
                    mfkm.AddConversion(conv);
                }

                // Must run before AddConversionRate and AddConversionTemperature, because those
                // read the splines this call builds.
                mfkm.AddEaZone(rf);
                // The overall range is the lowest start temperature and the highest end
                // temperature across zones. For example, lower-conversion temperatures of 120 and
                // 130 with upper ones of 200 and 215 give 120 to 215. NaN values fail both
                // comparisons, so they are ignored, and with no zones the infinities remain.
                double maxTemp = double.NegativeInfinity;
                double minTemp = double.PositiveInfinity;
                foreach (MFKZone mfkZone in mfkm.MFKZones)
                {
                    double minTempZone = mfkZone.ConversionTemperature(mfkParam.LowerConversion);
                    double maxTempZone = mfkZone.ConversionTemperature(mfkParam.UpperConversion);
                    if (minTempZone < minTemp) minTemp = minTempZone;
                    if (maxTempZone > maxTemp) maxTemp = maxTempZone;
                }

                if (mfkParam.CreateSourceZones)
                {
                    foreach (MFKZone mfkZone in mfkm.MFKZones)
                    {
                        double minTempZone = mfkZone.ConversionTemperature(mfkParam.LowerConversion);
                        double maxTempZone = mfkZone.ConversionTemperature(mfkParam.UpperConversion);
                        // Only the traced text divides the rate by 60; the stored rate is
                        // unchanged.
                        System.Diagnostics.Trace.WriteLine("HeatingRate: " + (mfkZone.HeatingRate / 60.0).ToString() + " TempMin: " + minTempZone.ToString() + " TempMax: " + maxTempZone.ToString());
                        // Each simulated ramp uses that source zone's own heating rate and
                        // temperature span.
                        mfkm.AddConversionRate(rf, mfkZone.HeatingRate, minTempZone, maxTempZone);
                    }
                }

                // create the set of synthesized ramp zones
                if (mfkParam.CreateRateZones)
                {
                    // The upper bound is inclusive. For example, RateMin 5, RateMax 20 and
                    // increment 5 give zones at 5, 10, 15 and 20, all over the shared min/max
                    // temperature range.
                    for (double mRate = mfkParam.RateMin; mRate <= mfkParam.RateMax; mRate += mfkParam.RateIncrement)
                    {
                        mfkm.AddConversionRate(rf, mRate, minTemp, maxTemp);                    
                    }
                }

                if (mfkParam.CreateTempZones)
                {
                    // Each temperature gives an isothermal zone of 100 conversion points from 0.01
                    // to 1.00, with the predicted time averaged over the source zones.
                    for (double mTemp = mfkParam.TempMin; mTemp <= mfkParam.TempMax; mTemp += mfkParam.TempIncrement)
                    {
                        mfkm.AddConversionTemperature(rf, mTemp);
                    }
                }
                #endregion
            }

            // This is assigned whether or not the dialog was accepted.
            AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";
            return newfiles;
        }

        /// <summary>
        /// Shared by every instance of this transform for the life of the process.
        /// </summary>
        private static readonly MFKParameters mfkParam = new MFKParameters();
        /// <summary>
        /// Records the ramp type Transform chose; SourceRampType exposes it to FindProcRamp.
        /// </summary>
        private AnalysisThermalRampType sourceRampType;


        // Find a conversion ramp in the input set.
        private bool canTransform(List<IResultsFile> results, AnalysisThermalRampType rampType)
        {
            // A set of fewer than two files is rejected, and a single file without the ramp type
            // rejects the whole set.
            if (results.Count < 2)
                return false;

            foreach (IResultsFile result in results)
            {
                if (!analysisHelper.HasProcRamp(result, ProcedureType.Analysis, (int)rampType, true))
                    return false;
            }

            return true;
        }
    }
}
