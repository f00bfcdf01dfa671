/*
 * Sets up and runs the automatic peak analysis for a K-cell temperature calibration run.
 * CreateFileAnalysisObject reads the standard, the procedure GUID and the test type from a results
 * file, and sets the LeftTemp and RightTemp window around the standard's user temperature.
 * CalculateEndpoints can instead derive that window from the data through a CuriePtMatrix.
 * GetEnthalpyAndTempOnset reads those shared fields, so one of the two must run first on the same
 * instance. It then integrates the peak in the file's last zone and returns the onset, the
 * enthalpy and the onset slope scalar, or NaN for all three on failure.
 */
using CalroVex.Utils;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Thermal.Mercury.Dsc.Container;
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Mercury.General;
using System.Resources;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Common.PublicInterfaces;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Temperature
{
    public partial class MultiTempCalKCellAnalysisHelper
    {
        /// <summary>
        /// The default window runs from 14 below to 16 above the standard's user temperature; a
        /// user temperature of 156.6 gives 142.6 to 172.6.
        /// </summary>
        protected const double TempOnsetLeftDef = 14.0;
        protected const double TempOnsetRightDef = 16.0;
        /// <summary>
        /// Multiplied by RampRate to give the temperature reached this long after StartTemp; a
        /// start of 140 and a ramp of 0.05 give 149.
        /// </summary>
        protected const double MinTimeBeforeLowerOffset = 180.0;
        /// <summary>
        /// The left limit is only moved up when RampRate is at or below this value.
        /// </summary>
        protected const double MaxHeatingRateMinTime = 0.05;
        protected const int MinCalibrationPoints = 100;

        /// <summary>
        /// StartTemp and RampRate are refreshed on each CreateFileAnalysisObject call and feed the
        /// left-limit adjustment.
        /// </summary>
        protected double StartTemp;

        /// <summary>
        /// Analysis window limits shared between methods: written by CreateFileAnalysisObject or
        /// CalculateEndpoints and read by GetEnthalpyAndTempOnset. CreateFileAnalysisObject leaves
        /// RightTemp2 unchanged; CalculateEndpoints sets it.
        /// </summary>
        public double LeftTemp;
        public double RightTemp;
        public double RightTemp2;

        protected double RampRate;

        /// <summary>
        /// Returns an object with default settings when the file has no test object, and null when
        /// the standard is not a MercuryTemperatureKCellStandard, so callers must handle both
        /// cases. On the full path it also overwrites the LeftTemp and RightTemp fields.
        /// </summary>
        public MultiTempCalKCellAnalysis CreateFileAnalysisObject(ResultsFileMercury rf)
        {
            MultiTempCalKCellAnalysis calFileAnalysisObject = new MultiTempCalKCellAnalysis();
            var testObject = rf.TestObject;
            if (testObject == null)
                return calFileAnalysisObject;

            calFileAnalysisObject.Standard = testObject.Standard as CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard;
            if (calFileAnalysisObject.Standard == null)
                return null;

            // The Guid string constructor throws a FormatException if the metadata value is not a
            // valid GUID.
            calFileAnalysisObject.ResultFileProcedureGuid = new Guid(rf.Metadata["procedureGUID"]);

            // The temperature offset applies by default. Only a K-cell test type turns on
            // ApplyKCell, and an SDT test of that type turns the offset back off.
            calFileAnalysisObject.ApplyTempOffset = true;
            if (testObject.TestType == MercuryProcedureType.MercuryCalTemperatureKCell)
            {
                calFileAnalysisObject.ApplyKCell = true;

                if (testObject is CalroVex.MercurySDTTestService.ISdtTest)
                {
                    calFileAnalysisObject.ApplyTempOffset = false;
                }
            }
                
            StartTemp = MercuryTempCalKCellAnalysisHelper.GetStartTemp(rf);
            RampRate = MercuryTempCalKCellAnalysisHelper.GetRampRate(rf);

            double localStartTemp = StartTemp + RampRate * MinTimeBeforeLowerOffset;

            LeftTemp = calFileAnalysisObject.Standard.UserTemperature - TempOnsetLeftDef;
            // only bump it if it takes a long time to heat up to about 2 C below the expected melt value
            //The data for cal is usually very uncertain at the begining and end of the tests.
            //Peak fitting has been shown to give more consistant results if the peak is 
            //slightly flattened at the ends.
            if (localStartTemp > LeftTemp && RampRate <= MaxHeatingRateMinTime)
            {
                // Example: a user temperature of 156.6 gives LeftTemp 142.6. With a start of 140
                // and a ramp of 0.05, localStartTemp is 149, so LeftTemp becomes 149. A ramp of
                // 0.1 keeps 142.6, even though 158 is higher.
                LeftTemp = localStartTemp;

            }
            MainAppNotify.NotifyDialogDebug($"Auto Analysis Left Temp = {LeftTemp.ToString()}");
            RightTemp = calFileAnalysisObject.Standard.UserTemperature + TempOnsetRightDef;
            MainAppNotify.NotifyDialogDebug($"Auto Analysis Right Temp = {RightTemp.ToString()}");

            return calFileAnalysisObject;
        }

        public TempKcellAnalysisResult GetEnthalpyAndTempOnset(IResultsFile rf, Guid yVariable, Guid xVariable)
        {
            float onsetTemp;
            float tau;
            float enthalpy;

            try
            {
                MainAppNotify.NotifyNoDialogDebug("Performing automated PeakIntegrationModel");
                MainAppNotify.NotifyNoDialogDebug($"PeakIntegrationModel: Using Left Limit: {LeftTemp.ToString()}C, Right limit: {RightTemp.ToString()} C");

                // The analysis runs on the last zone. CalculateEnthalpy stores its results in that
                // zone's ScalarPool, and the following lines read them back from there.
                AnalysisUtils.CalculateEnthalpy(rf[rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp);
                // convert to abs value
                enthalpy = float.Parse(Math.Abs(((SuperValue)rf[rf.Count - 1].ScalarPool[ScalarIds.EnthalpyNormalized]).GetNumericValue()).ToString(CultureInfo.CurrentCulture));
                // Each double is turned into text in the current culture and parsed back as a
                // float, which uses the current culture by default, so both steps agree.
                onsetTemp = float.Parse(((SuperValue)rf[rf.Count - 1].ScalarPool[AnalysisScalarIds.OnsetX]).GetNumericValue().ToString(CultureInfo.CurrentCulture));
                tau = float.Parse(((SuperValue)rf[rf.Count - 1].ScalarPool[ScalarIds.OnsetCalSlope]).GetNumericValue().ToString(CultureInfo.CurrentCulture));

                MainAppNotify.NotifyNoDialogDebug($"PeakIntegrationModel: Temp Melt = {onsetTemp.ToString()} Enthalpy = {enthalpy.ToString()}");
            }
            catch (Exception ex)
            {
                // On failure all three results become NaN. The inner exception is logged when
                // present, otherwise the exception itself.
                MainAppNotify.NotifyNoDialogDebug("PeakIntegrationModel exception occured: " + (ex.InnerException ?? ex).ToString());
                onsetTemp = float.NaN;
                enthalpy = float.NaN;
                tau = float.NaN;
            }

            // Enthalpy is divided by 1000 before it is returned; a NaN from the catch block stays
            // NaN.
            return new TempKcellAnalysisResult(onsetTemp, enthalpy / 1000f, tau);
        }

        /// <summary>
        /// Derives the window from the data rather than from fixed offsets, and overwrites
        /// LeftTemp, RightTemp and RightTemp2.
        /// </summary>
        private void CalculateEndpoints(Guid yVariable, Guid xVariable, float standardTemp, IResultsZone rz, bool invertDerivative = true)
        {
            double tempMin = standardTemp;
            List<Guid> signalList = new List<Guid>();

            // CuriePtMatrix receives time, x and y in this order, followed by two empty slots.
            signalList.Add(VariableConstants.ExperimentTimeSeconds);
            signalList.Add(xVariable);

            signalList.Add(yVariable);

            signalList.Add(Guid.Empty);
            signalList.Add(Guid.Empty);

            CuriePtMatrix calRes = new CuriePtMatrix(rz.Matrix, signalList, tempMin, invertDerivative);
            double dfdt_offset;

            double slopeLimit;
            // If the slope-limit search (called with 0.012) fails, the limits fall back to
            // standardTemp + 10 and standardTemp + 20; a standard of 770 gives 780 and 790.
            if (!calRes.GetTempLimitSlopeLimit(out slopeLimit, out dfdt_offset, 0.012))
            {
                slopeLimit = tempMin + 10; // get some reasonable limits
                dfdt_offset = slopeLimit + 10; // got to something larger
            }

            // The left limit always comes from the matrix's start temperature, even when the
            // fallback limits are used.
            LeftTemp = calRes.GetTempStart();
            RightTemp = slopeLimit;
            RightTemp2 = dfdt_offset;
        }
    }
}
