/*
 * Curie-point validator for Mercury result files that fills in the calibration ramp and the
 * reference values the base ValidateCurie uses. The constructor finds the ramp when the base left
 * rz unset, and IsCurie and FetchRefValues both read the standard from the file's TestObject.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General.CalibrationSummary;

namespace CalroVex.Mercury.General.ResultValidations
{
    public class MercuryValidateCurie : ValidateCurie
    {
        /// <summary>
        /// create new object.
        /// </summary>
        /// <param name="results"></param>
        public MercuryValidateCurie(IResultsFile results) : base(results)
        {
            // The first zone whose SegmentId scalar equals ResultCal becomes the ramp and the loop
            // stops there; if no zone matches, rz and RampIndex stay unset.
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
        #region StandardForResult members
        /// <summary>
        /// is this a qualified standard for curie?
        /// </summary>
        public override bool IsCurie
        {
            get
            {
                ResultsFileMercury cal = rf as ResultsFileMercury;
                if (cal == null || cal.TestObject == null)
                    return false;

                MercuryTemperatureKCellStandard refKCell = cal.TestObject.Standard as MercuryTemperatureKCellStandard;
                // A standard that is not a MercuryTemperatureKCellStandard, null included, counts
                // as Curie. A K-cell standard counts only when its IsCurie flag is set. No test
                // object gives false.
                return refKCell == null || refKCell.IsCurie;
            }
        }
        #endregion

        #region ValidateCurie  Members

        /// <summary>
        /// fetch the ref curie value and name.
        /// </summary>
        /// <param name="tempCurie"></param>
        /// <param name="standardName"></param>
        /// <returns></returns>
        public override bool FetchRefValues(out double tempCurie, out string standardName)
        {
            standardName = "";
            tempCurie = 0.0;

            ResultsFileMercury cal = rf as ResultsFileMercury;
            if (cal == null || cal.TestObject == null)
                return false;

            MercuryTemperatureKCellStandard refKCell = cal.TestObject.Standard as MercuryTemperatureKCellStandard;
            // A missing or other-typed standard returns false with the name Unknown and a zero
            // temperature; no test object returns false with an empty name.
            if (refKCell == null)
            {
                standardName = Resources.Unknown;
                return false;
            }

            standardName = refKCell.UserName;
            tempCurie = refKCell.UserTemperature;
            return true;
        }
        #endregion
    }
}
