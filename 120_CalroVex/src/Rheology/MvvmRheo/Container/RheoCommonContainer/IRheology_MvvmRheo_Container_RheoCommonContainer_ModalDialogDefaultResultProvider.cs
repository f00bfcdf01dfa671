/*
 * Declares the provider that the rheometer's SaveAs folder dialog asks for its default directory;
 * it takes the dialog's initial directory and returns a dialog result with a path.
 */
using System.Windows.Forms;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.RheoCommonContainer;

namespace CalroVex.Rheology.MvvmRheo.Container.RheoCommonContainer
{
    public interface IRheology_MvvmRheo_Container_RheoCommonContainer_ModalDialogDefaultResultProvider
    {
        (DialogResult,string) RheoCommonContainer_Instrument_GetDefaultDirectory(string initialDirectory);
    }
}
