namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    using Mercury.General.CalibrationSummary;
    using CommonComponents.General;
    using ICalibrationSummaryBase = MercuryCommonCalibrationService.ICalibrationSummaryBase;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Interface describing the public api of the DSC calibration data types.
    /// </summary>
    public interface IDscCalData : ICalibrationSummaryBase
    {
        /// <summary>The LidType that corresponds to these results</summary>
        MercuryLidTypeEnum LidType { get; set; }

        /// <summary>
        /// Gets the lid type display.
        /// </summary>
        /// <value>The lid type display.</value>
        string LidTypeDisplay { get; }

        /// <summary>
        /// Together with the lid type, these identify the hardware configuration the calibration
        /// results belong to.
        /// </summary>
        MercuryCoolerTypeEnum CoolerType { get; set; }
        MercuryHeatFlowType SelectedHeatFlowType { get; set; }
        bool IsMultiSample { get; }
    }
}
