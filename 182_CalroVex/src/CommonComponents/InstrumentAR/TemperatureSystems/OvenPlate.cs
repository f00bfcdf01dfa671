/*
 * Matches geometries to the oven plate mode. Parallel-plate and cone-and-plate types pass
 * directly, and any other type passes when GeometryArHelper.IsBendingGeometry reports it as a
 * bending geometry. A whole geometry must also be a RheologyGeometry whose environmental-system
 * number equals the integer value of OvenPlateMode.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class OvenPlate : ITemperatureSystem
    {
        public TemperatureSystem TemperatureSystem => TemperatureSystem.OvenPlateMode;

        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            switch (geometryType)
            {
                case GeometryType.ParallelPlate:
                case GeometryType.ConeAndPlate:
                    return true;
                default:
                    // The same helper decides bending types for OvenSolidSample, so a bending type
                    // is accepted by both systems.
                    return GeometryArHelper.IsBendingGeometry(geometryType);
            }
        }
        
        public bool IsGeometrySupported(IGeometry geometry)
        {
            CheckParameter.ForNull(geometry as RheologyGeometry, nameof(geometry));
            return geometry is RheologyGeometry rheologyGeometry && 
                   IsGeometryTypeSupported(geometry.Type) && 
                   rheologyGeometry.GeometryEnvironmentalSystem == (int)TemperatureSystem;
        }
    }
}
