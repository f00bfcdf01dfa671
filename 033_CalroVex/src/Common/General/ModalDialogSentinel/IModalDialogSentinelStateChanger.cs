/*
 * Sets a single boolean mode for whether modal dialogs are displayed.
 */
namespace CalroVex.Common.General.ModalDialogSentinel;

public interface IModalDialogSentinelStateChanger
{
    void SetModalDialogDisplayMode(bool displayModalDialogs);
}
