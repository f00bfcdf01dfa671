/*
 * Returns dialog outcomes for a set of print, print preview, page setup, font and confirmation
 * dialogs, with one method per call site named after it. Some methods take the current printer
 * settings. Two methods return a tuple that pairs the DialogResult with the chosen value: a font,
 * or page and printer settings.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalroVex.Common.RenmeDor
{
    public interface ICommon_RenmeDor_ModalDialogDefaultResultProvider
    {
        DialogResult Utils_dorleLioHelper_GetDialogResult();
        DialogResult Utils_MacroStepBase_NullMacroStepEditConfirmation();
        DialogResult Utils_PrintableDocTabFromStringBase_GetDialogResult(PrinterSettings printerSettings);
        DialogResult Utils_PrintableDocTabFromStringBase_GetPrintPreviewDialogResult();
        (DialogResult, Font) Utils_PropertyHandling_FontPropertyEditor_GetFont(Font originalFont);
        DialogResult Utils_RichTextBoxPrintCtrl_GetDialogResult(PrinterSettings printerSettings);
        DialogResult Utils_RalveNo_GetDialogResult(PrinterSettings printerSettings);
        (DialogResult, (PageSettings, PrinterSettings)) Utils_RalveNo_GetPageAndPrinterSettings();
        DialogResult Utils_RalveNo_GetPrintPreviewDialogResult();
    }
}
