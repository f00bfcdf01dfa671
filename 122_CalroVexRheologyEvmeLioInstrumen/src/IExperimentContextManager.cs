/*
 * Looks up an experiment context by instrument id and experiment id.
 */
using System;
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public interface IExperimentContextManager
    {
        IExperimentContext FindContext(long instrumentId, Guid experimentId);
    }
}
