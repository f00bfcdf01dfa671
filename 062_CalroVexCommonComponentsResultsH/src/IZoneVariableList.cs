/*
 * Builds the list of variable Guids for a given results zone.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IZoneVariableList
    {
        List<Guid> BuildZoneVariables(IResultsZone zone);
    }
}
