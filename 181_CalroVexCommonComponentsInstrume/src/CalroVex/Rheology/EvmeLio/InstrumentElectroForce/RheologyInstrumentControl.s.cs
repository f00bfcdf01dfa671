/*
 * Declares an interface whose three methods each return a WinForms DialogResult, one for each
 * named prompt: a large file found while syncing, a large file found while not syncing, and a
 * warning before a zero stress or strain adjustment.
 */
using System.Windows.Forms;

using DefaultModalDialogResultsProvider = CalroVex.Rheology.EvmeLio.InstrumentElectroForce.IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider;

namespace CalroVex.Rheology.EvmeLio.InstrumentElectroForce
{
    public interface IRheology_ElectroForce_InstrumentElectroForce_ModalDialogDefaultResultProvider
    {
        DialogResult CommonComponents_InstrumentElectroForce_PromptLargeFileDetectedWhileSyncing();
        DialogResult CommonComponents_InstrumentElectroForce_PromptLaargeFileDetectedWhileNotSyncing();
        DialogResult CommonComponents_InstrumentElectroForce_PromptWarningBeforeZeroStressOrStrainAdjust();
    }
}
