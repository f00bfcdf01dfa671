/*
 * Gives a nullable result and a reason string for the form view's open-file and save-file dialog
 * prompts.
 */
namespace CalroVex.TmaViews
{
    public interface IThermal_Mercury_Tma_TmaViews_ModalDialogDefaultResultProvider
    {
        (bool? Result, string Reason) TmaViews_Views_TmaFormView_PromptOpenFileDialogOnLoadButton();
        (bool? Result, string Reason) TmaViews_Views_TmaFormView_PromptSaveFileDialogOnSaveButton();
    }
}
