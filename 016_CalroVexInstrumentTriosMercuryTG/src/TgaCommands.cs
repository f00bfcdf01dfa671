namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// Some specific commands for the TGA file
    /// </summary>
    class TgaCommands
    {
        /// <summary>
        /// Command for TGA only
        /// </summary>
        public const string FurnaceAction = "FurnaceAction";
        /// <summary>
        /// Command for TGA manual temperature calibration
        /// </summary>
        public const string ResultsManagerTGATempCalSetTransformation = "ResultsManagerTGATempCalSetTransformation";
        /// <summary>
        /// Command for TGA Magnet Calibration
        /// </summary>
        public const string ResultsManagerTGAMagnetCalSetTransformation = "ResultsManagerTGAMagnetCalSetTransformation";
    }
}
