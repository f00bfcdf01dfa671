/*
 * Declares an interface whose two methods each return a dialog result paired with an array of
 * saved custom palette indices and a newly clicked colour.
 */
using CalroVex.Common.GeneralUI;

namespace CalroVex.Common.GeneralUI
{
    public interface ICommon_GeneralUI_ModalDialogDefaultResultProvider
    {
         (System.Windows.Forms.DialogResult, (int[] savedCustomPaletteIndices, System.Drawing.Color newClickedColour)) CommonComponents_GeneralUI_OfficeStyleColorPicker_GetLogFileName();
         (System.Windows.Forms.DialogResult, (int[] savedCustomPaletteIndices, System.Drawing.Color newClickedColour)) CommonComponents_GeneralUI_OfficeStyleColorPicker_OpenMoreColorDialogs();
    }
}
