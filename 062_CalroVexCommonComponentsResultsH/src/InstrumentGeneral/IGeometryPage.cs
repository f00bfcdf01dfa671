/*
 * Defines one geometry wizard page: it holds the geometry, variables handler and preferences,
 * copies from the geometry, and checks that it is valid.
 */
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryPage
    {
        IGeometry Geometry { get; set; }
        IVariablesHandler VariablesHandler { get; set; }
        IVariablePreferences Preferences { get; set; }
        GeometryPageType PageType { get; }
        void CopyFromGeometry();
        void CopyValuesFromGeometry();
        bool CheckPageIsValid();
    }
}
