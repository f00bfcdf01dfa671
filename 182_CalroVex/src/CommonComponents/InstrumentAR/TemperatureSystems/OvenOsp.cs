/*
 * Accepts only the OvenSolidPlate geometry type and reports OvenSolidSampleMode, the same
 * TemperatureSystem value OvenSolidSample reports, so both classes share one mode while accepting
 * different geometry types.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class OvenOsp : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType) => geometryType == GeometryType.OvenSolidPlate;
        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);
        public TemperatureSystem TemperatureSystem => TemperatureSystem.OvenSolidSampleMode;
    }
}
