/*
 * Holds the geometry, variables handler and preferences that a geometry page reads. One instance
 * backs each page's properties.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public class GeometryPageSettings
    {
        public IGeometryScalars Geometry { get; set; }
        public IVariablesHandler VariablesHandler { get; set; }
        public IVariablePreferences Preferences { get; set; }
    }
}
