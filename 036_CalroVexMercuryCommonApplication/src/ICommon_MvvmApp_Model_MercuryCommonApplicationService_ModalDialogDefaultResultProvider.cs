/*
 * Declares the default-answer source for the yes/no prompt OnOpen raises over missing files.
 */
using System.Windows.Forms;

namespace CalroVex.MercuryCommonApplicationService
{
    public interface ICommon_MvvmApp_Model_MercuryCommonApplicationService_ModalDialogDefaultResultProvider
    {
        DialogResult MercuryCommonApplicationService_PromptPowerOffWarning();
    }
}
