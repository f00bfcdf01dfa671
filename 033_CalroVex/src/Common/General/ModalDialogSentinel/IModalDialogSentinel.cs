/*
 * Exposes two parameterless boolean checks a caller queries about handling a modal dialog.
 */
namespace CalroVex.Common.General.ModalDialogSentinel;

public interface IModalDialogSentinel
{
    bool CheckIfShouldShowDialog();
    bool CheckIfShouldSendDialogToRequestCenter();
}
