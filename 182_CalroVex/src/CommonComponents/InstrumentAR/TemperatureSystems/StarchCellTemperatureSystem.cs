/*
 * Accepts the StarchCell and Cylinder geometry types for the starch cell system, so a Cylinder
 * geometry matches here as well as in PeltierConcentricCylinders. Geometry support depends on type
 * alone.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class StarchCellTemperatureSystem : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType) => 
            geometryType == GeometryType.StarchCell || geometryType == GeometryType.Cylinder ;

        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);

        public TemperatureSystem TemperatureSystem => TemperatureSystem.StarchCell;
    }
}
