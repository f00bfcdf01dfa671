/*
 * Factory delegate signature that returns an ILs1Client, so the way clients are created can be
 * injected.
 */
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public delegate ILs1Client CreateComms();
}
