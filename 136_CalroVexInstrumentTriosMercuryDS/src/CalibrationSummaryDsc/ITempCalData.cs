namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    using System.Collections.Generic;
    using Thermal.Mercury.InstrumentSupport;
    using Mercury.General.CalibrationSummary;
    using ICalibrationSummaryBase = MercuryCommonCalibrationService.ICalibrationSummaryBase;
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>TempCalData interface.</summary>
    public interface ITempCalData : IDscCalData
    {
        /// <summary>
        /// Gets or sets the temperature k cell input analysis. Dictionary type key is DefaultStandardsEnum. If the key is DefaultStandardsEnum.User, the json object
        /// will have a user name assigned to the object (in the json file it would be in the StandardFilename field).
        /// </summary>
        /// <value>
        /// The temperature k cell input analysis.
        /// </value>
        Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis
        {
            // This is keyed the same way as KCellInputAnalysis, including the user name stored in
            // StandardFilename for User entries.
            get;
            set;
        }
        /// <summary>
        /// Averaging is done for a single heat-flow type, so callers must pass the one they are
        /// showing.
        /// </summary>
        List<TempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlow);
    }
}
