/*
 * Calibration standard kinds. Only the first member is numbered, so the rest take 1 to 4 by order,
 * and inserting a member among them would shift the later values.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryStandardType : int
    {
        MercuryTemperatureKCell = 0,
        MercuryHeatCp,
        RuboTemperature,
        MercuryCTE,
        MercuryHumidityVerification,
        // Names the test services use for the same standards
        Temperature = MercuryTemperatureKCell,
        TEMPERATURE = MercuryTemperatureKCell,
        HeatCapacity = MercuryHeatCp,
        CTE = MercuryCTE,
        /// <summary>
        /// PERCENT_STRAIN names the same value, 3, as the CTE standard.
        /// </summary>
        PERCENT_STRAIN = MercuryCTE,
        Humidity = MercuryHumidityVerification,
        KCellAndTemp = MercuryTemperatureKCell,
        CpAndEnthalpy = MercuryHeatCp,
        RuboTemp = RuboTemperature,
        Cte = MercuryCTE,
        HumidityOptimization = MercuryHumidityVerification,
    }
}
