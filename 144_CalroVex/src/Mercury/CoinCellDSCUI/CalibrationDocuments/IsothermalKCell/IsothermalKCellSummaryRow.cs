namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    /// <summary>
    /// Summary row model representing a temperature-to-K-Cell mapping for review display.
    /// </summary>
    public class IsothermalKCellSummaryRow
    {
        /// <summary>
        /// Gets or sets the hold temperature for this calibration point.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// Gets or sets the computed K-Cell coefficient for this calibration point.
        /// </summary>
        public double KCell { get; set; }
    }
}
