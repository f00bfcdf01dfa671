using System.Windows.Forms;

namespace CalroVex.Common.TAXmlRpcLib
{
    /// <summary>
    /// This interface is used to pass in a a default result of a call to the ShowNotification
    /// method.  It's up to the calling software to implement and check the DialogResult.
    /// 
    /// </summary>
    public interface ICommon_TAXmlRpcLib_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Called when ShowNotification is called.
        /// </summary>
        /// <param name="defaultResult"></param>
        /// <returns></returns>
        DialogResult XmlRpc_TAMessageForm_GetDialogResult(DialogResult defaultResult);

        /// <summary>
        /// This function is called when ShowNotification is called.
        /// </summary>
        /// <param name="defaultResult"></param>
        /// <returns></returns>
        DialogResult XmlRpc_TAMessageForm_GetDialogResultShowReconnectDialog(DialogResult defaultResult);

        /// <summary>
        /// Called when DisplayError is called.
        /// </summary>
        DialogResult XmlRpc_TAXmlRpcProxyBase_GetDialogResult();

        /// <summary>
        /// Calles if file copy cannot open folder.
        /// </summary>
        DialogResult XmlRpc_BrivoTo_GetShareFolderErrorConfirmation();
    }
}
