/*
 * Decides geometry support for the Peltier temperature system. Parallel-plate, cone-and-plate and
 * Polymelt types are accepted and every other type is refused. For a whole geometry the type test
 * is combined with a check that it is a RheologyGeometry whose environmental-system number equals
 * the integer value of TemperatureSystem.Peltier.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class Peltier : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            switch (geometryType)
            {
                case GeometryType.ParallelPlate:
                case GeometryType.ConeAndPlate:
                case GeometryType.Polymelt:
                    return true;
                default:
                    return false;
            }
        }

        public bool IsGeometrySupported(IGeometry geometry)
        {
            // A geometry that is null, or is not a RheologyGeometry, reaches this guard as null.
            CheckParameter.ForNull(geometry as RheologyGeometry, nameof(geometry));
            return geometry is RheologyGeometry rheologyGeometry &&
                   IsGeometryTypeSupported(geometry.Type) &&
                   rheologyGeometry.GeometryEnvironmentalSystem == (int)TemperatureSystem;
        }

        public TemperatureSystem TemperatureSystem => TemperatureSystem.Peltier;
    }
}
