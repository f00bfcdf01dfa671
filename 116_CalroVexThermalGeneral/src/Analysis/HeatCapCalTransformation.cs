/*
 * Builds a DSC heat-capacity calibration from one or more runs of a heat-capacity standard.
 * canTransform checks the user's calibrate authorization, the sample template, that each run's
 * method has an equilibrate step followed by a ramp, that the standard is recognised, and that
 * each file has calibration data. Transform takes the method limits shared by all runs and uses
 * either the single run's matrix or an average of all runs. It narrows the range to where measured
 * Cp is positive, smooths it, evaluates the standard's Cp per row, and writes a 500-point table of
 * standard/measured factors plus scalars. The fields mDSCFlag and cpStd are set at the start of
 * Transform and read later in the same call.
 */
using System;
using System.Collections.Generic;

using ScalarBucket = CalroVex.CommonComponents.General.ScalarBucket;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;

using Var = CalroVex.CommonComponents.Variables.VariableConstants;
using TVar = CalroVex.ThermalCommon.ThermalVariableConstants;

using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class HeatCapCalTransformation : ResultsTransformation
    {

        /// <summary>
        /// Compared against the sample template: the first selects the standard path and the second
        /// the modulated (reversing heat capacity) path.
        /// </summary>
        private const string HeatCapCalName = "DSC.CalibrationTypes.StdHeatCapacity";
        private const string MDSCHeatCapCalName = "DSC.ModulatedTypes.RevHeatCapacity";

        /// <summary>
        /// Each list gives temperature first and measured Cp second; Transform copies one of them
        /// and appends Guid.Empty so the working matrix gets a third column, iCpCalc, for the
        /// standard's computed Cp.
        /// </summary>
        internal static List<Guid> RequiredSignalsStd = new List<Guid>() { CalroVex.ThermalCommon.ThermalVariableConstants.SamplePanTC, CalroVex.ThermalCommon.ThermalVariableConstants.NormalizedDirectHeatCapacityUnc };
        internal static List<Guid> RequiredSignalsMDSC = new List<Guid>() { Var.Temperature, TVar.NormalizedModulated_HeatCapacityReversingUncFinal };

        /// <summary>
        /// Column positions in the working matrix, in the same order as the copied signal list.
        /// </summary>
        private const int iTemp = 0, iCpMeas = 1, iCpCalc = 2;

        /// <summary>
        /// Used both as the averaging grid size for multiple runs and as the number of output rows.
        /// </summary>
        private const int PtCount = 500;
        /// <summary>
        /// Added to the equilibrate temperature once a ramp is found; an equilibrate at -90 gives
        /// Tmin -80.
        /// </summary>
        private const double TempOffset = 10.0;
        /// <summary>
        /// The smoothing window is this fraction of the row count, so 500 rows give a window of 20.
        /// </summary>
        private const double smoothFactor = 0.04; // full width is 0.08
        /// <summary>
        /// The ramp value from the method is divided by this, so 10 becomes about 0.167.
        /// </summary>
        private const double secPerMin = 60;


        private bool mDSCFlag = false;
        CalroVex.CommonComponents.Analysis.ThermalTransforms.ICpStandardEx cpStd;

        #region Transformation

        [System.ComponentModel.Localizable(false)]
        public static string TypeName { get { return @"HeatCapCalTransformation"; } }
        public override string Type { get { return TypeName; } }
        public override string FileNameModifier { get { return CalroVex.ThermalResources.Properties.Resources.FileNameModifierCpCal; } }
        public override string TransformationName { get { return CalroVex.ThermalResources.Properties.Resources.TransformationNameCpCal; } }
        /// <summary>
        /// Accepts either template; the failure code from canTransform is discarded.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            AutoCalResult autocal = AutoCalResult.CalGenericFail;
            return canTransform(new NGDataFileInfoSet(results), out autocal);
        }
        /// <summary>
        /// Returns false with a generic failure code unless the template is the standard
        /// heat-capacity one.
        /// </summary>
        public static bool CanTransformStd(List<IResultsFile> results, out AutoCalResult autoCal)
        {
            autoCal = AutoCalResult.CalGenericFail;
            NGDataFileInfoSet dfi = new NGDataFileInfoSet(results);
            if (dfi.SampleTemplate != HeatCapCalName)
                return false;
            return canTransform(dfi, out autoCal);
        }
        /// <summary>
        /// Returns false with a generic failure code unless the template is the modulated one.
        /// </summary>
        public static bool CanTransformMod(List<IResultsFile> results, out AutoCalResult autoCal)
        {
            autoCal = AutoCalResult.CalGenericFail;
            NGDataFileInfoSet dfi = new NGDataFileInfoSet(results);
            if (dfi.SampleTemplate != MDSCHeatCapCalName)
                return false;
            return canTransform(dfi, out autoCal);
        }
        public static bool CanBeTransformed(List<string> files)
        {
            AutoCalResult autocal = AutoCalResult.CalGenericFail;
            return canTransform(new NGDataFileInfoSet(files), out autocal);
        }

        private static bool canTransform(NGDataFileInfoSet dfi, out AutoCalResult autoCal)
        {
            // The result is set to Success first; when the template, method or standard check
            // fails, or calibration data is missing, false is returned with a generic failure
            // code, and a failed authorization sets its own code.
            autoCal = AutoCalResult.Success;
            // requires the calibrate instrument authorization
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting))
            {
                autoCal = AutoCalResult.CalNotAuthorized;
                return false;
            }
            // Every file in the set must pass the method check, and the standard is looked up by
            // sample name; a null standard falls through to the generic failure.
            if ((dfi.SampleTemplate == HeatCapCalName || dfi.SampleTemplate == MDSCHeatCapCalName) && isCpMethod(dfi))
            {
                ICpStandardEx cpStd = CpStandardFactory.Create(dfi.SampleName);
                if (cpStd != null)
                {
                    // A single file without calibration data fails the whole set.
                    foreach (INGDataFileInfoPeeker dfip in dfi)
                    {
                        if (!TZUtils.hasCalData(dfip))
                        {
                            autoCal = AutoCalResult.CalGenericFail; // should not get to here as user cal quality was checked prior
                            return false;
                        }
                    }
                    return true;
                }
            }
            autoCal = AutoCalResult.CalGenericFail;
            return false;
        }

        /// <summary>
        /// A single file with selected steps is never accepted.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices) { return false; }

        #region TransformHeatCapacity

        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            NGDataFileInfoSet dfi = new NGDataFileInfoSet(results);
            cpStd = CpStandardFactory.Create(dfi.SampleName);
            ResultsFileThermalNG rtf = results[0] as ResultsFileThermalNG;
            SampleThermal sample = rtf.Sample as SampleThermal;
            mDSCFlag = dfi.SampleTemplate == MDSCHeatCapCalName;
            // Copied so that appending the empty id does not change the shared static list.
            List<Guid> sigs = new List<Guid>(mDSCFlag ? RequiredSignalsMDSC : RequiredSignalsStd);
            sigs.Add(Guid.Empty);

            double tMin, tMax, rr;
            bool isExoDown;
            // Gets the range shared by all runs; a mismatch in ramp rate or exotherm direction
            // also ends here with an error dialog and an empty list.
            if (!GetCpMethodParameters(dfi, out tMin, out tMax, out rr, out isExoDown))
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10818, Resources.HeatCapCal_DataRangeFailed);
                return new List<IResultsFile>();
            }

            TAMatrix m;
            string refDesc;
            double refMass;
            string refSample;
            if (results.Count == 1)
            {
                // With one run, its matrix at index 1 is used directly, and the description falls
                // back to the result name when the sample has no file name.
                m = new TAMatrix(rtf[1].Matrix, sigs, false);
                refDesc = rtf.Sample.FileName.Length == 0 ? rtf.Name : rtf.Sample.FileName;
                refMass = (rtf.Sample as SampleThermal).SampleSize;
                refSample = (rtf.Sample as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample).Name;
            }
            else
            {
                // With several runs, the index-1 matrix of each file is averaged by
                // CpAverageMatrix over PtCount points, and mass and name come from the set.
                List<ResultsMatrix> mats = new List<ResultsMatrix>();
                foreach (IResultsFile results2 in results)
                    mats.Add(results2[1].Matrix);
                CpAverageMatrix avgMat = new CpAverageMatrix(mats, sigs[0], sigs[1], PtCount);
                refDesc = string.Format(Resources.HeatCapCalTransformation_Transform_Multiple____0__files, dfi.Count);
                refMass = dfi.SampleMass;
                refSample = dfi.SampleName;
                m = avgMat;
            }

            // Raises tMin to the first row above it with positive Cp. For example, with tMin -80
            // and rows at -79.5 (Cp 0) and -79 (Cp 1.2), tMin becomes -79; if no row qualifies,
            // the method value stays.
            for (int i = 0; i < m.RowCount; i++)
            {
                if (m[i, 0] > tMin && m[i, 1] > 0)
                {
                    tMin = m[i, 0];
                    break;
                }
            }
            // Same narrowing from the top: scanning down from the last row, tMax drops to the
            // first temperature below it with positive Cp.
            for (int i = m.RowCount - 1; i > 0; i--)
            {
                if (m[i, 0] < tMax && m[i, 1] > 0)
                {
                    tMax = m[i, 0];
                    break;
                }
            }

            // Drops rows outside the narrowed range before smoothing, so the window is 4% of the
            // rows that remain.
            m.ApplyLimits(iTemp, tMin, tMax);
            m.FFTSmooth(iCpMeas, smoothingWindow(m.RowCount));
            // calc Cp standard
            double max = double.NegativeInfinity;
            double min = double.PositiveInfinity;
            for (int i = 0; i < m.RowCount; i++)
            {
                double temp = m[i, iTemp];
                m[i, iCpCalc] = cpStd.Cp(temp);
                if (temp > max)
                    max = temp;
                if (temp < min)
                    min = temp;
            }
            List<IResultsFile> ret = new List<IResultsFile>();
            if (double.IsInfinity(max) || double.IsInfinity(min))
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10818, Resources.HeatCapCal_DataRangeFailed);
                return ret;
            }
            AnalysisResultsFile arf = new AnalysisResultsFile(true, true);
            arf.InstrumentType = InstrumentType.DSC;
            ret.Add(arf);
            IResultsZone zone = arf.AddZone(ProcedureType.HeatCapCal, false, false, false, false);
            // The ramp type recorded on the zone follows the modulated flag.
            zone.RampType = mDSCFlag ? TARampType.TimeUnmodulated : TARampType.TemperatureProgrammed;
            zone.Name = Resources.HeatCapCalTransformation_Transform_Calibration;
            ResultsMatrix rm = zone.Matrix;
            {
                // The column order here matches the SetValue indices 0 to 3 below.
                rm.AddVariable(sigs[0]);
                rm.AddVariable(TVar.HeatCapacityCalFactor);
                rm.AddVariable(sigs[1]);
                rm.AddVariable(TVar.NormalizedHeatCapStd);
                rm.AddPoint(PtCount);
                // For example, with min 0, max 500 and 500 points, deltaT is 1 and temperatures
                // run 0 to 499, so max itself is not sampled.
                double deltaT = (max - min) / PtCount;
                for (int i = 0; i < PtCount; i++)
                {
                    double temp = min + i * deltaT;
                    double meas = m.LinearInterpolate(iTemp, iCpMeas, temp);
                    double std = m.LinearInterpolate(iTemp, iCpCalc, temp);
                    // The calibration factor is standard over measured; a standard Cp of 1.5 and a
                    // measured Cp of 1.2 give 1.25.
                    double result = std / meas;
                    rm.SetValue(0, i, temp);
                    rm.SetValue(1, i, result);
                    rm.SetValue(2, i, meas);
                    rm.SetValue(3, i, std);
                }
            }
            // For user levels of 1 or below, the smoothed working matrix, including its computed
            // standard column, is added as an extra zone.
            if ((int)MainApp.App.UserLevel <= 1)
            {
                CalroVex.CommonComponents.Analysis.analysisHelper.WrapMatrixToZone(arf, Resources.HeatCapCalTransformation_Transform_Standard, m, sigs);
            }
            string dateTime;
            DateTime now = DateTime.Now;
            // Timestamp used in the file name, laid out as four-digit year then two-digit month,
            // day, hour and minute: YYYYMMDD_HHMM.
            dateTime = string.Format("{0}{1}{2}_{3}{4}", now.Year, now.Month.ToString("D2"), now.Day.ToString("D2"), now.Hour.ToString("D2"), now.Minute.ToString("D2"));
            string expID = dfi.ProcId;
            string calID = arf.Id.ToString("D");
            string tzero = dfi.TZeroIdStr;
            // The transformation's Parameter string is parsed into an auto-analysis action and
            // stored as an int.
            AutoCalAction acalAction = ThermalCommon.Calibration.AutoCalThermalFactory.AutoAnalyisFromString(Parameter);
            ScalarBucket sb = arf.ScalarPool.MainBucket;
            {
                sb[ThermalScalarIds.AutoAnalysisMode].SetValue((int)acalAction);
                // These are the narrowed limits from the row scans, not the raw method values.
                sb[ThermalScalarIds.LowerTempLimit].SetNumericValue(tMin);
                sb[ThermalScalarIds.UpperTempLimit].SetNumericValue(tMax);
                sb[ScalarIds.InstrumentSerialNumber].SetValue(dfi.InstrumentSerialNumber);
                sb[ThermalScalarIds.CellSerialNumber].SetValue(dfi.CellSerialNumber);
                sb[ThermalScalarIds.CoolerTypeId].SetValue(dfi.CoolerType);
                sb[ScalarIds.HeatingRate].SetNumericValue(rr);
                sb[ThermalScalarIds.PanTypeId].SetValue(sample.PanTypeId);
                sb[ThermalScalarIds.GasTypeId].SetValue(dfi.GasType);
                sb[ThermalScalarIds.TZereoCalId].SetValue(tzero);
                sb[ThermalScalarIds.ExperimentId].SetValue(expID);
                sb[ThermalScalarIds.CalibrationId].SetValue(calID);
                sb[ThermalScalarIds.SelectHeatFlow].SetValue(dfi.MyHeatFlow);
                sb[ThermalScalarIds.HeatCapRefFile].SetValue(refDesc);
                sb[ScalarIds.ThermalSampleSize].SetNumericValue(refMass);
                sb[ScalarIds.Material].SetValue(refSample);
            }
            // The template picks the standard or reversing name and is filled with the cell serial
            // number and the timestamp.
            string guts = string.Format(mDSCFlag ? Resources.RevHeatCapFileNameTemplate : Resources.HeatCapFileNameTemplate, dfi.CellSerialNumber, dateTime);
            arf.FullFileName = "[override]" + guts;
            return ret;
        }
        /// <summary>
        /// Proportional to the row count; 250 rows give a window of 10.
        /// </summary>
        private double smoothingWindow(int npts) { return smoothFactor * npts; }
        #endregion // Transform Heat Capacity
        #endregion 


        #region Default Views

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Opens as a 2D graph and adds the Cp calibration view.
                ResultsDocDefaultViews ret = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Graph2d);
                ret.AdditionalViews.Add(AppViewType.DSC_Cp_Calibration);
                return ret;
            }
        }
        #endregion 

        #region DSCMethodHelpers
        /// <summary>
        /// Only the success flag of the parameter lookup is used.
        /// </summary>
        private static bool isCpMethod(NGDataFileInfo dfi)
        {
            double Tmin, Tmax, rampRate;
            return GetCpMethodParameters(dfi, out Tmin, out Tmax, out rampRate);
        }
        /// <summary>
        /// Every file must pass; an empty set returns true.
        /// </summary>
        private static bool isCpMethod(NGDataFileInfoSet dfi)
        {
            foreach (var d in dfi)
            {
                if (!isCpMethod(d.DFI))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Walks the method's segments, and each equilibrate before the first ramp resets Tmin to
        /// its first value. The first ramp sets rampRate from its first value and Tmax from its
        /// second, adds TempOffset and stops. A ramp with no equilibrate before it leaves Tmin NaN.
        /// Example: equilibrate -90 then ramp 10 to 400 gives -80, 400 and about 0.167.
        /// </summary>
        public static bool GetCpMethodParameters(NGDataFileInfo dfi, out double Tmin, out double Tmax, out double rampRate)
        {
            rampRate = Tmax = Tmin = double.NaN;
            if (dfi == null)
                return false;
            CalmethodHelper helper = new CalmethodHelper(dfi);
            for (int i = 0; i < helper.StepCount; i++)
            {
                SegmentInfo info = helper.GetSegment(i);
                if (CalmethodHelper.IsSegType(info, CalmethodHelper.SegType.Equilibrate))
                    Tmin = helper.GetDouble(info, 0);
                if (CalmethodHelper.IsSegType(info, CalmethodHelper.SegType.Ramp))
                {
                    rampRate = helper.GetDouble(info, 0) / secPerMin;
                    Tmax = helper.GetDouble(info, 1);
                    Tmin += TempOffset;
                    break;
                }
            }

            // Fails when any value is NaN or the range is empty or inverted.
            return !double.IsNaN(Tmin) && !double.IsNaN(Tmax) && !double.IsNaN(rampRate) && Tmin < Tmax;
        }

        /// <summary>
        /// Combines all runs into the range they share, the highest Tmin and the lowest Tmax. Every
        /// run must have about the same ramp rate and the same exotherm direction, or false is
        /// returned. On failure the out values may be NaN or only partly set.
        /// </summary>
        public bool GetCpMethodParameters(NGDataFileInfoSet dfis, out double Tmin, out double Tmax, out double rampRate, out bool isExoDown)
        {
            bool first = true;
            rampRate = Tmax = Tmin = double.NaN;
            isExoDown = false;
            foreach (var dfip in dfis)
            {
                double tmin, tmax, rr;
                if (!GetCpMethodParameters(dfip.DFI, out tmin, out tmax, out rr))
                    return false;
                if (first)
                {
                    rampRate = rr;
                    Tmin = tmin;
                    Tmax = tmax;
                    first = false;
                    isExoDown = dfip.Sample.IsExothermDown;
                }
                else
                {
                    // The ramp rate is compared with EqualishTo rather than exact equality.
                    if (!rr.EqualishTo(rampRate))
                        return false;
                    if (dfip.Sample.IsExothermDown != isExoDown)
                        return false;
                }
                // Keeps the intersection: runs of -80..400 and -70..390 give -70..390. An empty
                // set returns true with all values NaN.
                if (tmin > Tmin)
                    Tmin = tmin;
                if (tmax < Tmax)
                    Tmax = tmax;

            }
            return true;
        }

        #endregion // DSCMethodHelpers

    }
}
