namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// Supplies the default answer of the calibration service's prompts when no user answers them.
    /// </summary>
    public interface IThermal_Mercury_MercuryCommonCalibrationService_ModalDialogDefaultResultProvider
    {
        global::System.Windows.Forms.DialogResult
            MercuryCommonCalibrationService_CalibrationService_PromptCalibrationGenerated();
    }
}
