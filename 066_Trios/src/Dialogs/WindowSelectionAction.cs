/*
 * Choices for what to do with a selected window: activate or close.
 */
namespace Trios.Dialogs
{
    public enum WindowSelectionAction
    {
        Activate,
        Close
    }   
}
