/*
 * Factory delegate signature that builds an ILs1GraphDataProvider from an event hub, settings and
 * a delete-existing-file flag.
 */
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public delegate ILs1GraphDataProvider CreateGraphDataProvider(ILs1EventHub eventHub, Ls1GraphDataProviderSettings settings, bool deleteExistingFile);
}
