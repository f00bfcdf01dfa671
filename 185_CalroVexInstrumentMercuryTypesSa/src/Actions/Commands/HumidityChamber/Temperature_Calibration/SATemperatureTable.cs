namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber.Temperature_Calibration
{
    /// <summary>
    /// One humidity chamber temperature calibration point: the observed sensor temperature and
    /// the correct temperature it maps to.
    /// </summary>
    public class SATemperatureTable
    {
        /// <summary>
        /// Gets or sets the Observed Temperature that was read
        /// </summary>
        public float ObservedTemp { get; set; }

        /// <summary>
        /// Gets or sets the Correct Temperature
        /// </summary>
        public float CorrectTemp { get; set; }
    }
}
