/*
 * Supplies default answers for instrument modal dialogs: invalid post-test template paths,
 * post-shutdown verification, and a directory choice returned as a dialog result paired with a
 * path.
 */
using T = System.ValueTuple<System.Windows.Forms.DialogResult, string>;

namespace CalroVex.Mercury.General
{
    public interface IThermal_Mercury_MercuryCommonContainer_ModalDialogDefaultResultProvider
    {
        System.Windows.Forms.DialogResult Mercury_General_Instrument_PostTestTemplateFilePathsAreInvalidContinueExperiment();

        System.Windows.Forms.DialogResult Mercury_General_Instrument_PostShutdownVerification();

        T Mercury_General_Instrument_GetDefaultDirectory(string initialDirectory);
    }
}
