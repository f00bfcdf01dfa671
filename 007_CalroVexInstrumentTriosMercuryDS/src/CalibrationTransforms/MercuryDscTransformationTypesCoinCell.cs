namespace CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms
{
    /// <summary>
    /// Transformation types class for Mercury DSC Coin transformations
    /// </summary>
    public static class MercuryDscTransformationTypesCoinCell
    {
        /// <summary>
        /// Coin Cell manufacturing baseline verification transformation
        /// </summary>
        public static string MfgBaselineCoinCell = "BaselineVerificationManufacturingTransformationCoinCell";

        /// <summary>
        /// Coin Cell Isothermal K calibration file transformation
        /// </summary>
        public static string IsothermalKCellCoinCell = "IsothermalKCellCalTransformationCoinCell";
    }
}
