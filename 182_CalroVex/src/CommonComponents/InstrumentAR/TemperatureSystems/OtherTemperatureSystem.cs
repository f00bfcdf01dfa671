/*
 * Catch-all temperature system reported as TemperatureSystem.None, which accepts every geometry
 * type.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class OtherTemperatureSystem : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType) => true;

        /// <summary>
        /// True for every non-null geometry; a null one throws when Type is read.
        /// </summary>
        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);

        public TemperatureSystem TemperatureSystem => TemperatureSystem.None;
    }
}
