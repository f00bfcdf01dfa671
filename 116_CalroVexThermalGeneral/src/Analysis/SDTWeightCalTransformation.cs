/*
 * Turns three weight calibration runs into one calibration results file; by input position the
 * runs are empty, sample and reference. buildWtCalList is the gate for both CanTransform and
 * Transform. It needs exactly three files, calibration data in each file's last zone, and a usable
 * calibration method in each. Transform finds the temperature window and ramp rate the three
 * methods share, and resamples each last zone's raw weight at whole degrees through a cubic
 * spline. It then smooths the empty and sample columns and writes the table plus instrument
 * scalars into a new single-zone results file with a timestamped name.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;
using CalroVex.UIComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
 

namespace CalroVex.ThermalGeneral.Analysis
{
    public class SDTWeightCalTransformation : ResultsTransformation
    {
        private const string STDWtCalName = "SDT.CalibrationTypes.WtCalibration";
        private const int rampZoneInd = 0;
        /// <summary>
        /// Added to the equilibrate temperature once the ramp segment is reached, so the usable
        /// window starts 10 degrees above the hold; a hold at 30 gives Tmin 40.
        /// </summary>
        private const double TempOffset = 10.0;
        /// <summary>
        /// The smoothing window is this fraction of the row count; 559 rows give a window of 22.36.
        /// </summary>
        private const double smoothFactor = 0.04;
        /// <summary>
        /// The method's ramp rate is divided by this, so a rate of 20 is stored as 0.333.
        /// </summary>
        private const double secPerMin = 60.0;
        /// <summary>
        /// Temperature is the spline's x signal and raw balance weight its y signal; indTemp
        /// selects the first entry.
        /// </summary>
        private static readonly List<Guid> RequiredSignalsWtCal = new List<Guid>() { VariableConstants.Temperature, ThermalCommon.ThermalVariableConstants.BalanceWeightMicrogramsRaw }; 
        /// <summary>
        /// The order of these four variables must match tzMat columns 0 to 3, because Transform
        /// copies values by column index.
        /// </summary>
        private static readonly List<Guid> signalList = new List<Guid>() { VariableConstants.Temperature, ThermalCommon.ThermalVariableConstants.WtCalEmpty, ThermalCommon.ThermalVariableConstants.WtCalSample, ThermalCommon.ThermalVariableConstants.WtCalReference };

        [System.ComponentModel.Localizable(false)]
        static new public string TypeName { get { return "SDTWeightCalTransformation"; } } 
        public override string Type { get { return TypeName; } }
        public override string FileNameModifier { get { return ThermalResources.Properties.Resources.FileNameModifierWtTempCal; } }
        public override string TransformationName { get { return ThermalResources.Properties.Resources.TransformationNameWtTempCal; } } 
        /// <summary>
        /// Succeeds only for a user with the calibrate-instrument setting and a list that forms a
        /// valid empty, sample and reference triple.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            return canTransform(results);
        }

        /// <summary>
        /// Always false; only the list form of CanTransform can accept input.
        /// </summary>
        public static bool CanBeTransformed(List<String> files)
        {
            return false;
        }

        /// <summary>
        /// Always false: a single file with chosen steps is never accepted.
        /// </summary>
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
           return false;
        }


        /// <summary>
        /// Positions of the empty, sample and reference runs in the input list, in the ordered set
        /// and in the spline list.
        /// </summary>
        const int indEmpty = 0;
        const int indSample = 1;
        const int indRef = 2;

        /// <summary>
        /// Column positions in tzMat: temperature, then the interpolated weights of the three runs.
        /// </summary>
        const int indTemp = 0;
        const int indEmptyMv = 1;
        const int indSampleMv = 2;
        const int indRefMv = 3;

        private static NGDataFileInfoSet buildWtCalList(List<IResultsFile> rfList)
        {

            // Any count other than three is rejected before the files are inspected.
            if (rfList.Count != 3) return null;
            NGDataFileInfoSet dfis = new NGDataFileInfoSet(rfList);

            foreach(INGDataFileInfoPeeker info in dfis)
            {
                // The last zone is checked, and Transform later reads the last zone of each file.
                int zoneIndex = info.Results.Count - 1; 
                if (!TZUtils.hasCalData(info, zoneIndex, 100))
                    return null;
            }
            // Order files - wtcal expects empty, sample, ref
            INGDataFileInfoPeeker empty = null;
            INGDataFileInfoPeeker sample = null;
            INGDataFileInfoPeeker refer = null;
            // A role is decided purely by position in the list. A file whose template is missing
            // or whose method yields no usable parameters leaves its slot null, which rejects the
            // whole set.
            for(int ind=0; ind<rfList.Count; ind++)
            {
                INGDataFileInfoPeeker f = dfis[ind];
                if (f.SampleTemplate != null && isWtCalMethod(f))
                {
                    double sampleSize = f.Sample.SampleSize;
                    double refSize = f.Sample.ReferenceSize;
                    if (ind == indEmpty) empty = f;
                    else if (ind == indSample) sample = f;
                    else if (ind == indRef) refer = f;
                }
            }
            if (empty != null && sample != null && refer != null)
            {
                NGDataFileInfoSet newSet = new NGDataFileInfoSet();
                newSet.Add(empty);
                newSet.Add(sample);
                newSet.Add(refer);
                return newSet;
            }
            return null; 
        }

        private static bool canTransform(List<IResultsFile> rfList)
        {
                
            // Users without calibration rights are refused before any file is read.
            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting))
            {
                
                return false;
            }

            NGDataFileInfoSet dfis = buildWtCalList(rfList); 
            return (dfis != null);
        }


        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // The single output file is always reported as the base.
            baseFileIndex = 0;
            List<IResultsFile> retval = new List<IResultsFile>();
            NGDataFileInfoSet dfis = buildWtCalList(results);
            // On any failure an empty list is returned, never null.
            if (dfis == null) return retval;

            // tMin comes back as the largest of the three lower bounds and tMax as the smallest
            // upper bound, so all three splines cover the window.
            if (!getWtCalMethodParameters(dfis, out double tMin, out double tMax, out double rate))
                return retval;

            List<CubicSpline> splines = new List<CubicSpline>();

            // Build interpolation splines for empty, sample, ref and add
            // each to list
            for (int ind = 0; ind < 3; ind++)
            {
                // Reads the last zone of each file, the same zone buildWtCalList checked for
                // calibration data.
                IResultsFile f = dfis[ind].Results;
                ResultsMatrix rm = f[f.Count - 1].Matrix;
                CubicSpline spline;
                // Each spline maps temperature to raw weight for one run, so the three runs can be
                // compared at identical temperatures.
                analysisHelper.BuildInterpolateMatrix(rm,
                                                       RequiredSignalsWtCal[indTemp],
                                                       RequiredSignalsWtCal[1], out spline);
                splines.Add(spline); 
                    
            }
                

            // Want interploated values over same set of temps for each in wtcal segment
            // Each spline contains its own temp measurements over the cal, but the 
            // temps will be different for empty, sample, ref. 
            // To get the corresponding weights for the calculation, need to interpolate
            // for a list of common temperatures over which we can do the calibration

            tMin = Math.Ceiling(tMin);  // want integral bounds - will not use fractional temps so no loss of information
            tMax = Math.Floor(tMax);
            // Bounds are rounded inward and rows run from tMin up to one degree below tMax. For
            // example, 40.3 to 600.7 becomes 41 to 600 and gives 559 rows at 41 to 599.
            int numCalTemps = (int)(tMax - tMin); 

            // Four columns: temperature, then the empty, sample and reference weights.
            TAMatrix tzMat = new TAMatrix(numCalTemps, 4);

            for (int tempInd = 0; tempInd < numCalTemps; tempInd++)
            {
                // One row per whole degree, starting at the rounded-up tMin.
                double temp = tMin + tempInd;
                tzMat[tempInd, 0] = temp;
                tzMat[tempInd, indEmptyMv] = splines[indEmpty].Interpolate(temp);
                tzMat[tempInd, indSampleMv] = splines[indSample].Interpolate(temp);
                tzMat[tempInd, indRefMv] = splines[indRef].Interpolate(temp);
            }

 
            double sn = smoothingWindow(tzMat.RowCount); 
            // Only columns 1 and 2, the empty and sample weights, are smoothed; the reference
            // column keeps its raw interpolated values.
            for (int wtInd = 1; wtInd <= 2; wtInd++)
                tzMat.FFTSmooth(wtInd, sn);

            // Build results container to store the results

            IResultsFile retResults = new ResultsFileThermalNG(InstrumentGeneral.InstrumentType.Thermal);
            // The auto-analysis mode is parsed from the transformation's Parameter string and
            // stored as a scalar below.
            AutoCalAction autoAction = AutoCalThermalFactory.AutoAnalyisFromString(Parameter); 
            IResultsZone rz = retResults.AddZone();
            rz.Name = ThermalResources.Properties.Resources.SDTWeightCalTransformation_Transform_SDT_WeightCal;
            rz.ProcedureType = ProcedureType.WtCal;
            rz.RampType = (int)DataFileInfoConstants.RampType.ConstantRateOfChange;
            ResultsMatrix rm2 = rz.Matrix;
            // The variables and all rows are added inside one transaction on the new zone's
            // matrix.
            using (Transaction tr = Transaction.On(rm2))
            {
                foreach (Guid guid in signalList)
                    rm2.AddVariable(guid);

                // Rows are allocated first so that SetValue can fill every cell of tzMat by row
                // and column.
                rm2.AddPoint(numCalTemps);
                for (int row = 0; row < numCalTemps; row++)                    
                    for (int col = 0; col < tzMat.ColumnCount; col++)
                       rm2.SetValue(col, row, tzMat[row, col], FromExperiment.Yes);
            }

            // Add scalars 

            String procId = dfis.ProcId; 
            // The calibration id is the new results file's own Id in hyphenated "D" form.
            String calibId = retResults.Id.ToString("D"); 
            ScalarBucket myBucket = retResults.ScalarPool.MainBucket;
            myBucket[ThermalScalarIds.AutoAnalysisMode].SetValue((int)autoAction);
            // The stored limits are the rounded bounds, and HeatingRate is the rate after division
            // by secPerMin.
            myBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(tMin);
            myBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(tMax);
            myBucket[ScalarIds.InstrumentSerialNumber].SetValue(dfis.InstrumentSerialNumber); 
            myBucket[ThermalScalarIds.CellSerialNumber].SetValue(dfis.CellSerialNumber);
            myBucket[ThermalScalarIds.CoolerTypeId].SetValue(dfis.CoolerType);
            myBucket[ScalarIds.HeatingRate].SetNumericValue(rate); 
            myBucket[ThermalScalarIds.GasTypeId].SetValue(dfis.GasType);
            myBucket[ThermalScalarIds.ExperimentId].SetValue(procId); 
            myBucket[ThermalScalarIds.CalibrationId].SetValue(calibId);
            myBucket[ThermalScalarIds.SelectHeatFlow].SetValue(dfis.MyHeatFlow);

            // Need unique name so ResHandler can display the results doc since there're
            // no Sample objects in the results created here. 
            DateTime now = DateTime.Now;
            // Builds a timestamp in the form yyyyMMdd_HHmm from local time, with zero-padded
            // month, day, hour and minute.
            string calibTime = String.Format("{0}{1}{2}_{3}{4}", now.Year, now.Month.ToString("D2"), now.Day.ToString("D2"),
                now.Hour.ToString("D2"), now.Minute.ToString("D2"));
            string savedName = ThermalResources.Properties.Resources.TransformationNameWtTempCal;
            // The resource text is used as a format string, with the cell serial number as
            // argument 0 and the timestamp as argument 1.
            string fullName = String.Format(savedName, dfis.CellSerialNumber,calibTime);
            retResults.FullFileName = "[override]" + fullName;
            retval.Add(retResults);
            return retval; 
        }


        // Factor times number if points, of moving average window
        private double smoothingWindow(int npts)
        {
            // The window grows linearly with the number of rows.
            return smoothFactor * npts; 
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Opens all zones as spreadsheet and graph, plus the weight-calibration signal
                // display.
                ResultsDocDefaultViews retval = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesSpreadsheetAndGraph);
                retval.AdditionalViews.Add(AppViewType.SignalDisplayWTC); 
                return retval; 
            }
        }


        /// <summary>
        /// A file counts as a calibration run exactly when its method yields valid window and rate
        /// parameters.
        /// </summary>
        private static bool isWtCalMethod(INGDataFileInfoPeeker dfi)
        {

            return getWtCalMethodParameters(dfi, out double tmin, out double tmax, out double rate); 
        }

        private static bool getWtCalMethodParameters(INGDataFileInfoPeeker dfi, out double Tmin, out double Tmax, out double rampRate)
        {  
            // All three start as NaN, so a method without the expected segments fails the final
            // check.
            rampRate = Tmax = Tmin = double.NaN; 

            if (dfi == null) return false; 

            CalmethodHelper helper = new CalmethodHelper(dfi.DFI);            
            // Segments are walked in order and each equilibrate overwrites Tmin. At the first ramp
            // the loop reads the rate and end temperature, adds TempOffset and stops. Example:
            // hold at 30, then ramp 20 to 600, gives Tmin 40, Tmax 600 and rate 0.333. Without an
            // earlier equilibrate, Tmin stays NaN.
            for (int i = 0; i < helper.StepCount; i++)
            { 
                SegmentInfo seg = helper.GetSegment(i);
                if (CalmethodHelper.IsSegType(seg, CalmethodHelper.SegType.Equilibrate))
                    Tmin = helper.GetDouble(seg,0);
                if (CalmethodHelper.IsSegType(seg, CalmethodHelper.SegType.Ramp))
                {
                    rampRate = helper.GetDouble(seg, 0) / secPerMin; 
                    Tmax = helper.GetDouble(seg, 1);
                    Tmin += TempOffset; //isothermal segment is one long and one short; want the long one 
                    break; 
                }
            }
            // Success needs all three values and a window with Tmin below Tmax.
            return !double.IsNaN(Tmin) && !double.IsNaN(Tmax)
                && !double.IsNaN(rampRate) && (Tmin < Tmax);
        }


        // Get parameters from datafileinfo set; parameters must
        // agree to match. Min temp is max of the mins, Tmax is Min of the maxs;
        // ramp rate must be the same through all three
        private bool getWtCalMethodParameters(NGDataFileInfoSet dfis, out double Tmin, out double Tmax, out double rampRate)
        {
            // Any file without valid parameters, or whose rate is not approximately equal to the
            // first file's, fails the whole set. For example, minima 40, 42 and 41 with maxima
            // 600, 598 and 605 give a window of 42 to 598.
            rampRate = Tmax = Tmin = double.NaN;

            bool first = true;
            foreach (INGDataFileInfoPeeker f in dfis)
            {
                double tmin, tmax, rate; 
                if (!getWtCalMethodParameters(f, out tmin, out tmax, out rate))
                    return false;
                if (first)
                {
                    rampRate = rate;
                    Tmin = tmin;
                    Tmax = tmax;
                    first = false; 
                }
                else
                {
                    if (!rate.EqualishTo(rampRate))
                        return false;                     
                }
                if (tmin > Tmin) Tmin = tmin;
                if (tmax < Tmax) Tmax = tmax; 
            }
            return true; 
        }

    }
}
