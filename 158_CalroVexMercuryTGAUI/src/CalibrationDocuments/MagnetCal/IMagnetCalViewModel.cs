namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.MagnetCal
{
    /// <summary>
    /// Contract for the magnet calibration view: the summary shown on screen and the instrument it
    /// is applied to.
    /// </summary>
    public interface IMagnetCalViewModel
    {
        /// <summary>
        /// The summary of magnet cal
        /// </summary>
        InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCalData MagnetCalSummary { get; set; }

        /// <summary>
        /// The instrument service
        /// </summary>
        CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument InstrumentService { get; set; }
    }
}
