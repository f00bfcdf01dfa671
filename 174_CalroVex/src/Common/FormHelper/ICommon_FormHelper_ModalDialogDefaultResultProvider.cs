/*
 * Declares a provider of modal dialog outcomes. Each member returns a DialogResult paired with a
 * path string, either for saving or loading special scalars or for choosing a lookup or default
 * directory.
 */
using System.Windows.Forms;

namespace CalroVex.Common.FormHelper
{
    public interface ICommon_FormHelper_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToSaveSpecialScalars(string initialDirectory);
        (DialogResult, string) CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToLoadSpecialScalars(string initialDirectory);
        (DialogResult, string) CommonComponents_FormHelper_WPFScalarFormControlHelper_GetPathLookupDirectory(string text);
        (DialogResult, string) CommonComponents_FormHelper_WPFScalarFormControlHelper_GetDefaultDirectory();
    }
}
