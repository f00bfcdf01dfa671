/*
 * Loads a geometry document from a named file, using the geometry factory passed in.
 */
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.Common.RheologyGeneral
{
    public interface IGeometryDocLoader
    {
        IGeometryDoc Load(string fileName, IGeometryFactory geometryFactory);
    }
}
