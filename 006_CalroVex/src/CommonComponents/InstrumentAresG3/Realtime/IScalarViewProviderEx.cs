/*
 * Extends IScalarViewProvider with a way to pass in the available scalars, identified by Guid.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    public interface IScalarViewProviderEx : IScalarViewProvider
    {
        void SetAvailableScalars(IEnumerable<Guid> availScalars);
    }
}
