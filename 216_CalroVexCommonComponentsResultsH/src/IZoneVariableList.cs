using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Used to build the valid range list so that proper climate variables are shown in the dropdown.
    /// </summary>
    public interface IZoneVariableList
    {
        /// <summary>
        /// Returns the variable ids to offer in the valid range list for this zone.
        /// </summary>
        List<Guid> BuildZoneVariables(ResultsZone zone);

    }
}
