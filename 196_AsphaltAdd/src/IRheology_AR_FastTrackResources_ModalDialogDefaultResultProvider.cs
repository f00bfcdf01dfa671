using System.Windows.Forms;

namespace AsphaltAdd
{
  /// <summary>
  /// Supplies the results of this library's modal dialogs when they are not shown.
  /// </summary>
  public interface IRheology_AR_FastTrackResources_ModalDialogDefaultResultProvider
  {
    /// <summary>
    /// The answer to the prompt to raise the head once the zero gap has lowered it.
    /// </summary>
    DialogResult AsphaltAdd_FastTrackZeroGapControl_GetZeroGapChangedConfirmation();
  }
}
