using System.Windows.Forms;
namespace CalroVex.Common.TextImport
{
    /// <summary>
    /// Gives the answers the text import's confirmation message boxes would return when they are
    /// not shown.
    /// </summary>
    public interface ICommon_TextImport_ModalDialogDefaultResultProvider
    {
        DialogResult TextImport_TextLoadUI_ImportOnlyColumnsWithVariablesConfirmation();

        DialogResult TextImport_TextLoadUI_DuplicateVariableMappingsConfirmation();
    }
}
