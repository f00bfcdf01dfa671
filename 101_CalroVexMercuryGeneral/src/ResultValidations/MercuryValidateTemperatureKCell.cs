/*
 * Temperature/enthalpy validator for Mercury result files, plugged into the base
 * ValidateTemperatureEnthalpy. The constructor finds the calibration ramp when the base left rz
 * unset. FetchAutoCalc without axes fixes temperature as x and normalized heat flow as y, then
 * delegates to the axis overload, which builds a K-cell analysis through
 * MercuryTempCalKCellAnalysisHelper. FetchRefValues reads the reference values from the test's
 * standard.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using System;
using CalroVex.Utils;

namespace CalroVex.Mercury.General.ResultValidations
{
    public class MercuryValidateTemperatureKCell : ValidateTemperatureEnthalpy
    {
        /// <summary>
        /// create new object.
        /// </summary>
        /// <param name="results"></param>
        public MercuryValidateTemperatureKCell(IResultsFile results) : base(results)
        {
            // Takes the first zone whose SegmentId scalar equals ResultCal and stops; if none
            // matches, rz and RampIndex stay as the base set them.
            if (rz == null) //find the cal ramp if not set.
            {
                foreach (IResultsZone rampResult in results)
                {
                    if (rampResult.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) && rampResult.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == (uint)MercuryEventType.ResultCal)
                    {
                        rz = rampResult;
                        RampIndex = results.IndexOf(rampResult);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// get current onset temp, enthalpy and the standard data for current cal.
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="yAxis"></param>
        /// <param name="tempMelt"></param>
        /// <param name="enthalpy"></param>
        /// <param name="standard"></param>
        /// <returns></returns>
        public bool FetchAutoCalc(Guid xAxis, Guid yAxis, out double tempMelt, out double enthalpy, out string standard)
        {
            MercuryTempCalKCellAnalysisHelper helper = new MercuryTempCalKCellAnalysisHelper();
            // No analysis object means false, with NaN temperature and enthalpy and an empty
            // standard name.
            TempCalKCellAnalysis analysis = helper.CreateFileAnalysisObject((ResultsFileMercury)rf);

            bool retVal = analysis != null;
            enthalpy = double.NaN;
            tempMelt = double.NaN;
            standard = "";

            if (analysis != null)
            {
                // The helper takes the y axis before the x axis, so the default overload passes
                // normalized heat flow first and temperature second, the same order
                // ValidateSdtTempKcell uses.
                TempKcellAnalysisResult calcResult = helper.GetEnthalpyAndTempOnset(rf, yAxis, xAxis);
                // A NaN in either value returns false and leaves both outputs NaN. On success the
                // standard name comes from the analysis object, and the enthalpy is passed on
                // unscaled.
                if (float.IsNaN(calcResult.TemperatureOnset) || float.IsNaN(calcResult.Enthalpy))
                {
                    retVal = false;
                }
                else
                {
                    tempMelt = calcResult.TemperatureOnset;
                    enthalpy = calcResult.Enthalpy;
                    standard = analysis.Standard.UserName;
                    MainAppNotify.NotifyNoDialogDebug("Auto Analysis Temperature = " + tempMelt.ToString() + "Enthalpy = " + enthalpy.ToString() + " Standard = " + standard);
                }
            }
            return retVal;
        }


#region ValidateTemperatureEnthalpy members
        /// <summary>
        /// fetch auto cal data.
        /// </summary>
        /// <param name="tempMelt"></param>
        /// <param name="enthalpy"></param>
        /// <param name="standard"></param>
        /// <returns></returns>
        public override bool FetchAutoCalc(out double tempMelt, out double enthalpy, out string standard)
        {
            Guid TEMPERATURE = VariableConstants.Temperature;
            Guid NORMALIZEDHEATFLOW = ThermalVariableConstants.NormalizedHeatFlow;
            return FetchAutoCalc(TEMPERATURE, NORMALIZEDHEATFLOW, out tempMelt, out enthalpy, out standard); 
        }

        /// <summary>
        /// fetch the data from cal coefficients.
        /// </summary>
        /// <param name="tempRef"></param>
        /// <param name="enthalpyRef"></param>
        /// <param name="standard"></param>
        /// <returns></returns>
        public override bool FetchRefValues(out double tempRef, out double enthalpyRef, out string standard)
        {
            tempRef = 0.0;
            enthalpyRef = 0.0;
            standard = "";

            ResultsFileMercury cal = rf as ResultsFileMercury;

            // Returns false with zero values and an empty name when there is no test object or the
            // standard is not a MercuryTemperatureKCellStandard.
            if (cal.TestObject == null)
                return false;

            MercuryTemperatureKCellStandard refKCell = cal.TestObject.Standard as MercuryTemperatureKCellStandard;
            if (refKCell == null)
                return false;

            standard = refKCell.UserName;

            tempRef = refKCell.UserTemperature;
            // The enthalpy is returned as the standard stores it, without the factor of 1000
            // applied in ValidateSdtTempKcell.
            enthalpyRef = refKCell.UserEnthalpy;
            return true;
        }
#endregion
    }
}
