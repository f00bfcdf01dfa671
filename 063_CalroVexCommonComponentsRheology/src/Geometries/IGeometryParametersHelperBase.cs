/*
 * Supplies dimension information per geometry type and optional parameters;
 * IGeometryParameters.GetGeometryParameters receives it as its constants helper.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public interface IGeometryParametersHelperBase
    {
        List<GeometryDimensionInformation> GetConstants(GeometryType geometryType);

        List<OptionalParameter> OptionalParameters { get; }
    }
}
