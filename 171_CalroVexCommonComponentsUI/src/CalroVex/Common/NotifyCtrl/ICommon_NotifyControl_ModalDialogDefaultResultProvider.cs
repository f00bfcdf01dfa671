/*
 * Declares methods that each return a DialogResult for a prompt used by the notification controls,
 * the custom filter dialog or the icon select dialog. Several pair that result in a tuple with the
 * value the prompt collects, such as file names, a filter string with its extensions, a typed
 * note, an icon tag or a color.
 */
using System.Windows.Forms;

namespace CalroVex.Common.NotifyCtrl
{
    public interface ICommon_NotifyControl_ModalDialogDefaultResultProvider
    {

        #region NotifyControl
        DialogResult CommonComponents_UI_NotificationControl_PromptDaySelectionChanged();
        DialogResult CommonComponents_UI_NotificationControl_PromptLoadedFileSuccess();
        (DialogResult result, (string filter, string[] filterExts) filterInfo) CommonComponents_UI_NotificationControl_GetFileNames(string filename);
        
        DialogResult CommonComponents_UI_NotificationControl_PromptButtonInstrumentNotificationsClick();
        (DialogResult result, string noteTypedIn) CommonComponents_UI_NotificationControl_PromptAddNoteClick();
        #endregion
        #region NotifyControl2
        DialogResult CommonComponents_UI_NotificationControl2_PromptDaySelectionChanged();
        (DialogResult result, (string filter, string[] filterExts) filterInfo) CommonComponents_UI_NotificationControl2_GetFileNames(string v);
        DialogResult CommonComponents_UI_NotificationControl2_PromptButtonInstrumentNotificationsClick();
        (DialogResult result, string noteTypedIn) CommonComponents_UI_NotificationControl2_PromptAddNoteClick();
        #endregion
        #region CustomFilterDialog
        (DialogResult result, int tag) CommonComponents_UI_CustomFilterDialog_GetSelectedIcon(int tag);
        (DialogResult result, System.Drawing.Color customColor) CommonComponents_UI_CustomFilterDialog_GetColor();
        #endregion
#region IconSelectDialog
        (DialogResult result, string fileName) CommonComponents_UI_IconSelectDialog_GetFileName();

        #endregion
        (DialogResult result, string fileName) CommonComponents_UI_NotificationControl_GetFileName();
        (DialogResult result, string fileName) CommonComponents_UI_NotificationControl2_GetFileName();
        DialogResult CommonComponents_UI_NotificationControl2_PromptLoadedFileSuccess();
    }
}
