namespace CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI
{
    /// <summary>
    /// Notification codes of the calibration analysis messages: NotifyUser for messages shown
    /// without a dialog, the PromptUser codes for messages shown in a dialog.
    /// </summary>
    public enum AutoDiagnosticMessageId : ushort
    {
        NotifyUser,
        PromptUser,
        PromptUserCriticalDialog,
        PromptUserCriticalAutoCalRes
    }
}
