/*
 * Collects, for one Mercury result file, the calibration ramp index, the K-cell standard and the
 * test type, and runs the SDT auto calculations that VerifySdtTempEnthalpyCalibration compares
 * against reference values. The constructor sets all state and prepares the shared analysis helper
 * once; the Fetch methods then reuse that helper and the file. Each Fetch method reports success
 * only for a finite result. Enthalpies from both the calculation and the reference are multiplied
 * by 1000 so they match.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using System;
using CalroVex.Utils;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;

namespace CalroVex.Mercury.General.ResultValidations
{
    public sealed class ValidateSdtTempKcell
    {
        private readonly ResultsFileMercury _mercuryResultsFile;

        public readonly MercuryTemperatureKCellStandard Standard;
        public readonly MercuryProcedureType TestType;
        readonly MercuryTempCalKCellAnalysisHelper _analysisHelper = new MercuryTempCalKCellAnalysisHelper();

        public ValidateSdtTempKcell(IResultsFile results)
        {
            // The direct cast requires a ResultsFileMercury; the Standard cast below likewise
            // requires a K-cell standard whenever one is set.
            _mercuryResultsFile = (ResultsFileMercury) results;

            // The loop does not stop at a match, so the last zone tagged ResultCal wins; with no
            // match, RampIndex stays 0.
            foreach (IResultsZone rampResult in results)
            {
                if (rampResult.ScalarPool.MainBucket.Contains(ThermalScalarIds.SegmentId) && rampResult.ScalarPool.MainBucket[ThermalScalarIds.SegmentId].GetUInt() == (uint)MercuryEventType.ResultCal)
                {
                    RampIndex = results.IndexOf(rampResult);
                }
            }
            if (_mercuryResultsFile.TestObject != null)
            {
                Standard = (MercuryTemperatureKCellStandard)_mercuryResultsFile.TestObject.Standard;
                // Standard comes from TestObject but TestType from OriginalTestObject; with no
                // TestObject both keep their defaults and Standard stays null.
                TestType = _mercuryResultsFile.OriginalTestObject.TestType;
            }
            // The return value is discarded; this call runs once here, before any Fetch method
            // uses the same helper.
            _analysisHelper.CreateFileAnalysisObject(_mercuryResultsFile);
        }

        public int RampIndex { get; private set; }

        public bool FetchCurieAutoCalc(out double tempCurie)
        {
            MainAppNotify.NotifyNoDialogDebug("Performing SDT Curie Auto Calc");
            // The endset is searched on weight against temperature, with the standard's
            // temperature given to the helper, so Standard must not be null; CheckData in the
            // caller ensures this.
            tempCurie = _analysisHelper.GetEndsetTemp(_mercuryResultsFile, ThermalVariableConstants.Weight, VariableConstants.Temperature, Standard.UserTemperature, false);
            MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + tempCurie.ToString());
            return !double.IsNaN(tempCurie) && !double.IsInfinity(tempCurie);
        }

        public bool FetchMeltOnsetAutoCalc(out double tempMelt)
        {
            MainAppNotify.NotifyNoDialogDebug("Performing SDT Onset Auto Calc");
            // The sample's IsExothermDown flag is negated before it is passed on to the helper.
            bool isExothermDown = !(_mercuryResultsFile.Sample as SampleThermal).IsExothermDown;
            tempMelt = _analysisHelper.GetTempOnset(_mercuryResultsFile, ThermalVariableConstants.TemperatureDifference, VariableConstants.Temperature, isExothermDown);
            MainAppNotify.NotifyNoDialogDebug("Onset Measured temp found to be: " + tempMelt.ToString());
            return !double.IsNaN(tempMelt) && !double.IsInfinity(tempMelt);
        }

        public bool FetchPeakIntegrationOnsetAndEnthalpyAutoCalc(out double tempMelt, out double enthalpy)
        {
            MainAppNotify.NotifyNoDialogDebug("Performing SDT Peak Integration Auto Calc");
            TempKcellAnalysisResult calcResult = _analysisHelper.GetEnthalpyAndTempOnset(_mercuryResultsFile, ThermalVariableConstants.NormalizedHeatFlow, VariableConstants.Temperature);
            // Example: a calculated 0.02845 becomes 28.45; FetchRefValues scales the reference in
            // the same way.
            enthalpy = calcResult.Enthalpy * 1000.0f; // TRIOS results always in J/g
            tempMelt = calcResult.TemperatureOnset;
            return !double.IsNaN(tempMelt) && !double.IsInfinity(tempMelt) && !double.IsNaN(enthalpy) && !double.IsInfinity(enthalpy);
        }

        public bool FetchRefValues(out double tempRef, out double enthalpyRef, out string standard)
        {
            tempRef = 0.0;
            enthalpyRef = 0.0;
            standard = "";

            if (_mercuryResultsFile.TestObject == null)
                return false;

            MercuryTemperatureKCellStandard refKCell = _mercuryResultsFile.TestObject.Standard as MercuryTemperatureKCellStandard;
            if (refKCell == null)
                return false;

            standard = refKCell.UserName;

            tempRef = refKCell.UserTemperature;
            enthalpyRef = refKCell.UserEnthalpy * 1000.0f; // TRIOS results always in J/g
            return true;
        }
    }
}
