using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Adds a check for whether a scalar is calculated.
    /// </summary>
    public interface IGeometryScalarsExtended : IGeometryScalars
    {
        /// <summary>
        /// This is used by the UI (mainly in flyouts) to show a "Calc" indicator next to the label of geometry scalars that are calculated.
        /// </summary>
        /// <param name="scalarId">The id of the geometry scalar to check to see if it's calculated.</param>
        /// <returns>True if the geometry scalar with the given id is calculated.</returns>
        bool IsCalculated(Guid scalarId);
    }
}
