/*
 * Accepts split-plate, film, rectangular solid sample and thin-film tension geometry types for the
 * oven solid-sample mode, plus any type GeometryArHelper.IsBendingGeometry reports as bending.
 * Unlike OvenPlate, only the type is checked, not the geometry's environmental system.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class OvenSolidSample : ITemperatureSystem
    {
        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            switch (geometryType)
            {
                case GeometryType.SplitPlates:
                case GeometryType.Film:
                case GeometryType.SolidSampleRectangular:
                case GeometryType.ThinFilmTension:
                    return true;
                default:
                    return GeometryArHelper.IsBendingGeometry(geometryType);
            }
        }

        /// <summary>
        /// A null geometry throws NullReferenceException when Type is read.
        /// </summary>
        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);

        public TemperatureSystem TemperatureSystem => TemperatureSystem.OvenSolidSampleMode;
    }
}
