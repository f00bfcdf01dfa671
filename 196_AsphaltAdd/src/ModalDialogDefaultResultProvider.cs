namespace AsphaltAdd
{
  /// <summary>
  /// <para>Provides default result values used when a form or dialog is shown modally without user interaction and the user is
  /// intended to provide input later in a sepearte dialog or wizard.</para>
  /// </summary>
  internal sealed class ModalDialogDefaultResultProvider : IRheology_AR_FastTrackResources_ModalDialogDefaultResultProvider
  {
    /// <summary>
    /// Unattended, the head is left where it is.
    /// </summary>
    public System.Windows.Forms.DialogResult AsphaltAdd_FastTrackZeroGapControl_GetZeroGapChangedConfirmation()
      => System.Windows.Forms.DialogResult.No;
  }
}
