/*
 * Accepts the cylinder-style geometry types for the Peltier concentric cylinders system: cylinder,
 * Couette, double-wall Couette, vane-in-cup and the two torsion types. Only the type is checked,
 * so a supported geometry is accepted whatever its environmental-system number.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.TemperatureSystems
{
    class PeltierConcentricCylinders : ITemperatureSystem
    {
        /// <summary>
        /// Cylinder is also accepted by StarchCellTemperatureSystem. One type can therefore match
        /// several systems.
        /// </summary>
        public bool IsGeometryTypeSupported(GeometryType geometryType)
        {
            return geometryType == GeometryType.Cylinder || geometryType == GeometryType.Couette ||
                   geometryType == GeometryType.TorsionRectangular || geometryType == GeometryType.VaneInCup ||
                   geometryType == GeometryType.TorsionBarDma || geometryType == GeometryType.DoubleWallCouette;
        }

        /// <summary>
        /// A null geometry throws NullReferenceException when Type is read here.
        /// </summary>
        public bool IsGeometrySupported(IGeometry geometry) => IsGeometryTypeSupported(geometry.Type);

        public TemperatureSystem TemperatureSystem => TemperatureSystem.PeltierConcentricCylinders;
    }
}
