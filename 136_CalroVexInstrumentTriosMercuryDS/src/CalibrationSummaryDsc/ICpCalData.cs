namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    using CommonComponents.General;
    using ICalibrationSummaryBase = MercuryCommonCalibrationService.ICalibrationSummaryBase;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Internal, so it can only be used within this assembly, unlike the other calibration data
    /// interfaces.
    /// </summary>
    internal interface ICpCalData : IDscCalData
    {
        /// <summary>
        /// Gets or sets the selected standard.
        /// </summary>
        /// <value>The selected standard.</value>
        MercuryHeatCpStandard SelectedStandard { get; set; }
    }
}
