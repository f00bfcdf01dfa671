/*
 * Matches geometries to a heated-plate temperature system whose TemperatureSystem value is
 * supplied by the caller at construction rather than fixed. Only parallel-plate and cone-and-plate
 * types pass, and a geometry is judged by its type alone.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class HeatedPlates : ITemperatureSystem
    {
        private readonly TemperatureSystem _temperatureSystem;

        public HeatedPlates(TemperatureSystem temperatureSystem)
        {
            _temperatureSystem = temperatureSystem;
        }

        public TemperatureSystem TemperatureSystem => _temperatureSystem;

        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            return geometryType == GeometryType.ParallelPlate || geometryType == GeometryType.ConeAndPlate;
        }

        /// <summary>
        /// A null geometry throws NullReferenceException when Type is read.
        /// </summary>
        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);
    }
}
