/*
 * Creates the ElectroForce instrument, giving it a multi-sync tracker that uses the running
 * application both as its document-view host and as its notification target.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.ElectroForce
{
    /// <summary>
    /// ElectroForce instrument factory.
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            return new CommonComponents.InstrumentElectroForce.InstrumentElectroForce(
                        new global::ElectroForce.FileSyncing.Tracking.MultiSyncTracker((IDocViewApp)MainApp.App, (INotifyable2)MainApp.App));
        }
    }
}
