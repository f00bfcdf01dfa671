namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{

    /// <summary>
    /// Contract for the DTA calibration view: the summary shown on screen and the instrument it is
    /// applied to.
    /// </summary>
    public interface IDtaCalViewModel
    {
        /// <summary>
        /// The calibration summary
        /// </summary>
        InstrumentTriosMercuryTGA.CalibrationSummaryTga.ITgaCalData DtaCalSummary { get; set; }

        /// <summary>
        /// The instrument service
        /// </summary>
        CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument InstrumentService { get; set; }
    }
}
