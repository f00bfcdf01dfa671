/*
 * Raises plain events when the displayed variables or the current zone change; the events carry no
 * data.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ILastPointScalarViewProvider
    {
        event EventHandler DisplayedVariablesChanged;
        event EventHandler CurrentZoneChanged;
    }
}
