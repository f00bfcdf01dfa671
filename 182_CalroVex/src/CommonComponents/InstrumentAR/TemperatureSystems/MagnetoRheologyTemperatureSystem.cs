/*
 * Decides which geometries fit the magneto temperature system. The type test accepts
 * parallel-plate and cone-and-plate, and the geometry test also demands a RheologyGeometry whose
 * environmental-system number equals the integer value of TemperatureSystem.Magneto.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class MagnetoRheologyTemperatureSystem : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            return geometryType == GeometryType.ParallelPlate || geometryType == GeometryType.ConeAndPlate;
        }

        public bool IsGeometrySupported(IGeometry geometry)
        {
            CheckParameter.ForNull(geometry as RheologyGeometry, nameof(geometry));
            // Any object that is not a RheologyGeometry yields false here, and an environmental
            // system that does not match rejects an otherwise supported type.
            return geometry is RheologyGeometry rheologyGeometry &&
                   IsGeometryTypeSupported(geometry.Type) &&
                   rheologyGeometry.GeometryEnvironmentalSystem == (int)TemperatureSystem;
        }

        public TemperatureSystem TemperatureSystem => TemperatureSystem.Magneto;
    }
}
