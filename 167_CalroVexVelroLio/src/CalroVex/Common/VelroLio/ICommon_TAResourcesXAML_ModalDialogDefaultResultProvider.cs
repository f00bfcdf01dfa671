/*
 * Declares a provider of the default (DialogResult, path) pair for the batch apply control's
 * open-file prompt.
 */
using System.Windows.Forms;

namespace CalroVex.Common.VelroLio
{
    public interface ICommon_TAResourcesXAML_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) TAResourcesXAML_Controls_BatchProcessing_BatchApplyControl_PromptOpenFileDialog();
    }
}
