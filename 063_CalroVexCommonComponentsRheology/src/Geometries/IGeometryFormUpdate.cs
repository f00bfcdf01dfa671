using System;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    // This interface is mainly introduced to give clarity for why a certain
    // geometry may need to be updated when the specified scalar changes value
    public interface IGeometryFormUpdate
    {
        /// <summary>
        /// Returns true when a change to the given scalar means the geometry form has to be
        /// refreshed.
        /// </summary>
        bool RequiresFormUpdate(Guid scalarId);
    }
}
