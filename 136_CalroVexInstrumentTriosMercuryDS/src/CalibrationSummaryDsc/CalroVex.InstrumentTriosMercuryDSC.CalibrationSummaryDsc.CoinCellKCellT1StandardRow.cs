/*
 * Immutable record of one standard's row in a coin-cell KCell T1 calibration summary: name,
 * reference temperature in °C, applied KCell T1 and onset slope T1.
 */
namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    public sealed class CoinCellKCellT1StandardRow
    {
        /// <summary>
        /// Stores each argument unchanged, with no checks, so a null name or any float value is
        /// kept as given.
        /// </summary>
        public CoinCellKCellT1StandardRow(
            string standardName,
            float referenceTemperatureC,
            float appliedKCellT1,
            float onsetSlopeT1)
        {

            StandardName = standardName;
            ReferenceTemperatureC = referenceTemperatureC;
            AppliedKCellT1 = appliedKCellT1;
            OnsetSlopeT1 = onsetSlopeT1;
        }

        public string StandardName { get; }
        public float ReferenceTemperatureC { get; }
        public float AppliedKCellT1 { get; }
        public float OnsetSlopeT1 { get; }
    }
}
