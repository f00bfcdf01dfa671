using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// Supplies the result a modal dialog of the Mercury general UI returns when dialogs are not
    /// shown. It's up to the calling software to implement and check the DialogResult.
    /// </summary>
    public interface IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider
    {
        DialogResult Mercury_GeneralUI_CalibrationAnalysisUI_CalibrationAnalysisBaseViewModel_PostCalibrationWarning();

        (DialogResult, string) Mercury_GeneralUI_Options_InformationOptions_GetDefaultDirectory(string initialDirectory);

        (DialogResult, string) Mercury_GeneralUI_Options_InformationOptions_PromptFileNameToLoadLicenseFile();

        DialogResult Mercury_GeneralUI_Options_InformationOptions_PromptToPrint(PrintDocument printDocument);
    }
}
