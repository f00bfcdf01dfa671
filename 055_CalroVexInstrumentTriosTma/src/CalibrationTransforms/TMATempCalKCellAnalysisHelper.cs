using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosTma.CalibrationTransforms
{
    /// <summary>
    /// This helper builds TMA temperature calibration rows for K-cell standards and holds the onset
    /// limits that GetTmaOnsetPoint reads.
    /// </summary>
    internal class TMATempCalKCellAnalysisHelper : MercuryTempCalKCellAnalysisHelper
    {
        /// <summary>
        /// Initialize a new row for the ramp cal selection table.
        /// </summary>
        /// <param name="rf">Results file.</param>
        public new TMATempCalAnalysis CreateFileAnalysisObjectTMA(ResultsFileMercury rf)
        {
            TMATempCalAnalysis calRow = new TMATempCalAnalysis();

            ITest testDescription = rf.TestObject;
            // With no test object, an empty row is returned instead of null. A standard of the
            // wrong type returns null instead.
            if (testDescription == null)
            {
                return calRow;
            }
            //Set Standard
            calRow.Standard = testDescription.Standard as MercuryTemperatureKCellStandard;

            //Standard invalid, exit function and return null.
            if (calRow.Standard == null)
            {
                return null;
            }

            calRow.ResultFileProcedureGuid = new Guid(rf.Metadata["procedureGUID"]);

            calRow.ApplyTempOffset = true; // always analyze with apply temperature offset checkbox to be true (Temperature Offset checkbox will be removed).

            double rampRate = GetRampRate(rf);
            // The start temperature is moved forward by 180 time units of ramp. For example, 0.05
            // per unit over 180 units adds 9 degrees.
            double trueRampStartTemp = GetStartTemp(rf) + (rampRate * 180);

            // By default the analysis window is the standard's temperature plus or minus 10
            // degrees.
            LeftTemp = calRow.Standard.UserTemperature - 10.0f;
            // If we detect a true ramp from a step and hold, we need to adjust our analysis limits
            // so we don't capture end of previous ramp as part of our ramp.
            if ((trueRampStartTemp > LeftTemp) && (rampRate <= 0.05))
            {
                LeftTemp = trueRampStartTemp;
            }
            MainAppNotify.NotifyDialogDebug(string.Format("Auto Analysis Left Temp = {0}", LeftTemp));

            RightTemp = calRow.Standard.UserTemperature + 10.0f;
            MainAppNotify.NotifyDialogDebug(string.Format("Auto Analysis Right Temp = {0}", RightTemp));

            return calRow;
        }

        /// <summary>
        /// Returns the onset point of the TMA data given a specified y and x variables
        /// </summary>
        /// <param name="rf">Results File.</param>
        /// <param name="yVariable">The desired Y value in the active signal</param>
		/// <param name="xVariable">The desired X value in the active signal</param>
        public double GetTmaOnsetPoint(IResultsFile rf, Guid yVariable, Guid xVariable)
        {
            try
            {
                // The onset is taken from the file's last zone. Any failure returns NaN instead of
                // throwing.
                return AnalysisUtils.Onset2Model(rf[(int)rf.Count - 1], yVariable, xVariable, LeftTemp, RightTemp);
            }
            catch (Exception)
            {
                return Double.NaN;
            }
        }
    }
}
