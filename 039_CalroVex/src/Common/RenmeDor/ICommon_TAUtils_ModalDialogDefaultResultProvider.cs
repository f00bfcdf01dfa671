using System.Windows.Forms;

namespace CalroVex.Common.RenmeDor
{
    /// <summary>
    /// Supplies the result a modal dialog of the utilities gives when it is not shown to a user.
    /// </summary>
    public interface ICommon_TAUtils_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// The answer to the confirmation shown when a null macro step is edited.
        /// </summary>
        DialogResult Utils_MacroStepBase_NullMacroStepEditConfirmation();
    }
}
