namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// Notification codes the SDT calibration transformations report with.
    /// </summary>
    internal static class ErrorStatus
    {
        /// <summary>
        /// The general code the other Mercury calibration transformations use for a failed
        /// transformation condition.
        /// </summary>
        public const ushort UnexpectedNotification = 10000;
    }
}
