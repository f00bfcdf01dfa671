/*
 * Hands out an IDcrLogger for a given class type.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces
{
    public interface IDcrLoggerFactory
    {
        IDcrLogger GetLogger(Type classType);
    }
}
