/*
 * Supplies fixed catalogues of geometry choices for method setup. Each option is a display label
 * paired with a numeric value. The options are grouped into read-only lists by geometry type,
 * diameter, cone angle, material and surface finish. Two lookups turn a selected cylinder diameter
 * into a tuple of nominal dimensions. The private option fields are shared between several lists,
 * so one label and value appear identically wherever that option is offered. The diameter values
 * in DoubleCylinderDiameters and CylinderDiameters line up with the two lookups, each of which
 * tests for one exact diameter and treats any other value as the second size.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    /// <summary>
    /// Every member is static and built once when the type initialises, and the public lists are
    /// read-only wrappers over arrays that are not exposed elsewhere.
    /// </summary>
    public static class BqrMethodGeometryValues
    {
        /// <summary>
        /// Only an argument of exactly 35.0 selects the first tuple; every other value, including
        /// 43.91 from GeometryDiameter44mm, 0, NaN or a negative number, yields the 44 mm tuple.
        /// The exact equality holds for the 35.0 stored in GeometryDiameter35mm because it is the
        /// same double literal. The last element, 0.053, is the same in both tuples.
        /// </summary>
        public static (double OutsideBobDiameterMm, double OutsideBobRadiusM, double InsideBobRadiusM,
            double InsideCupRadiusM, double MultiplierConstant) GetNominalDoubleCylinderDimensions(
                double outsideBobDiameterMm)
        {
            return outsideBobDiameterMm == 35.0
                ? (0.0302, 0.032, 0.035, 0.037, 0.053) // 35 mm
                : (0.04, 0.04078, 0.04391, 0.04476, 0.053); // 44 mm
        }

        /// <summary>
        /// Follows the same pattern as the double-cylinder lookup: exactly 15.0 selects the first
        /// tuple and anything else selects the 28 mm one. Both tuples share the same second and
        /// third values, so the diameter choice changes only the first element.
        /// </summary>
        public static (double BobDiameterMm, double BobRadiusM, double CupRadiusM) GetNominalCylinderDimension(
            double bobDiameterMm)
        {
            return bobDiameterMm == 15.0
                ? (0.015, 0.0304, 0.038) // 15 mm
                : (0.028, 0.0304, 0.038); // 28 mm
        }

        /// <summary>
        /// Each option is a KeyValuePair of a label and a number. Resource strings are read once,
        /// when the class initialises, so a later culture change does not relabel these entries.
        /// The type values are 2, 1, 7 and 12, so a position in GeometryTypes is not the same as
        /// its Value.
        /// </summary>
        private static readonly KeyValuePair<string, double> GeometryTypeParallelPlate =
            new KeyValuePair<string, double>(Resources.ParallelPlateDescription, 2);

        private static readonly KeyValuePair<string, double> GeometryTypeConePlate =
            new KeyValuePair<string, double>(Resources.ConePlate, 1);

        private static readonly KeyValuePair<string, double> GeometryTypeConcentricCylinder =
            new KeyValuePair<string, double>(Resources.ConcentricCylinder, 7);

        private static readonly KeyValuePair<string, double> GeometryTypeDoubleWallConcentricCylinders =
            new KeyValuePair<string, double>(Resources.DoubleWallConcentricCylinders, 12);

        private static readonly KeyValuePair<string, double> GeometryMaterialSteel =
            new KeyValuePair<string, double>(Resources.StainlessSteel, 1);

        private static readonly KeyValuePair<string, double> GeometryMaterialAluminium =
            new KeyValuePair<string, double>(Resources.Aluminum, 5);

        private static readonly KeyValuePair<string, double> GeometryMaterialAcrylic =
            new KeyValuePair<string, double>(Resources.Acrylic, 2);

        private static readonly KeyValuePair<string, double> GeometryMaterialTitanium =
            new KeyValuePair<string, double>(Resources.Titanium, 6);

        private static readonly KeyValuePair<string, double> GeometryMaterialSteelHeatBreak =
            new KeyValuePair<string, double>(Resources.StainlessSteelWithHeatBreak, 8);

        /// <summary>
        /// GeometryMaterialAny and GeometrySurfaceAny have the same label and the value 0, so the
        /// two pairs compare equal, and a match on the pair alone cannot show which list it came
        /// from.
        /// </summary>
        private static readonly KeyValuePair<string, double> GeometryMaterialAny =
            new KeyValuePair<string, double>(Resources.Any, 0);

        private static readonly KeyValuePair<string, double> GeometrySurfaceStandard =
            new KeyValuePair<string, double>(Resources.Standard, 1);

        private static readonly KeyValuePair<string, double> GeometrySurfaceSandblasted =
            new KeyValuePair<string, double>(Resources.SandBlasted, 2);

        private static readonly KeyValuePair<string, double> GeometrySurfaceCrossHatched =
            new KeyValuePair<string, double>(Resources.CrossHatched, 3);

        private static readonly KeyValuePair<string, double> GeometrySurfaceAny =
            new KeyValuePair<string, double>(Resources.Any, 0);

        /// <summary>
        /// Diameter labels are literal text rather than resources, and each value is the millimetre
        /// figure shown in its label.
        /// </summary>
        private static readonly KeyValuePair<string, double> GeometryDiameter8mm =
            new KeyValuePair<string, double>("8 mm", 8.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter20mm =
            new KeyValuePair<string, double>("20 mm", 20.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter25mm =
            new KeyValuePair<string, double>("25 mm", 25.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter40mm =
            new KeyValuePair<string, double>("40 mm", 40.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter50mm =
            new KeyValuePair<string, double>("50 mm", 50.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter60mm =
            new KeyValuePair<string, double>("60 mm", 60.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter15mm =
            new KeyValuePair<string, double>("15 mm", 15.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter28mm =
            new KeyValuePair<string, double>("28 mm", 28.0);

        private static readonly KeyValuePair<string, double> GeometryDiameter35mm =
            new KeyValuePair<string, double>("35 mm", 35.0);

        /// <summary>
        /// The label reads 44 mm but the value is 43.91, so a comparison against 44.0 will not
        /// match this option. GetNominalDoubleCylinderDimensions reaches its 44 mm tuple only
        /// through its fallback branch.
        /// </summary>
        private static readonly KeyValuePair<string, double> GeometryDiameter44mm =
            new KeyValuePair<string, double>("44 mm", 43.91);

        /// <summary>
        /// Angle labels are literal text, and each value is the degree figure shown in its label.
        /// </summary>
        private static readonly KeyValuePair<string, double> GeometryAngleHalfDegree =
            new KeyValuePair<string, double>("0.5°", 0.5);

        private static readonly KeyValuePair<string, double> GeometryAngle1Degree =
            new KeyValuePair<string, double>("1°", 1.0);

        private static readonly KeyValuePair<string, double> GeometryAngle2Degree =
            new KeyValuePair<string, double>("2°", 2.0);

        private static readonly KeyValuePair<string, double> GeometryAngle4Degree =
            new KeyValuePair<string, double>("4°", 4.0);

        /// <summary>
        /// Static initialisers run in textual order, so these lists must stay below the private
        /// option fields. If they were moved above them, they would capture default pairs with a
        /// null label and 0.
        /// </summary>
        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> GeometryTypes =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryTypeParallelPlate, GeometryTypeConePlate, GeometryTypeConcentricCylinder,
                GeometryTypeDoubleWallConcentricCylinders
            });

        /// <summary>
        /// Plates offer six diameters, while cones reuse four of the same fields and omit 8 mm and
        /// 25 mm.
        /// </summary>
        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> PlateDiameters =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryDiameter8mm, GeometryDiameter20mm, GeometryDiameter25mm, GeometryDiameter40mm,
                GeometryDiameter50mm, GeometryDiameter60mm
            });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> ConeDiameters =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryDiameter20mm, GeometryDiameter40mm, GeometryDiameter50mm, GeometryDiameter60mm
            });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> CylinderDiameters =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[] { GeometryDiameter15mm, GeometryDiameter28mm });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> DoubleCylinderDiameters =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[] { GeometryDiameter35mm, GeometryDiameter44mm });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> ConeAngles =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryAngleHalfDegree, GeometryAngle1Degree, GeometryAngle2Degree, GeometryAngle4Degree
            });

        /// <summary>
        /// Plate and cone materials are the same five options in the same order. Cylinders drop
        /// Titanium, and double cylinders also drop the heat-break steel. Each list ends with the
        /// Any entry.
        /// </summary>
        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> PlateMaterials =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryMaterialSteel, GeometryMaterialSteelHeatBreak, GeometryMaterialAluminium,
                GeometryMaterialTitanium, GeometryMaterialAny
            });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> ConeMaterials =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryMaterialSteel, GeometryMaterialSteelHeatBreak, GeometryMaterialAluminium,
                GeometryMaterialTitanium, GeometryMaterialAny
            });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> CylinderMaterials =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryMaterialSteel, GeometryMaterialSteelHeatBreak, GeometryMaterialAluminium, GeometryMaterialAny
            });

        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> DoubleCylinderMaterials =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometryMaterialSteel, GeometryMaterialAluminium, GeometryMaterialAny
            });

        /// <summary>
        /// Each surface list ends with Any, whose value 0 is shared with the material Any entry.
        /// </summary>
        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> PlateSurfaceFinishes =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
            {
                GeometrySurfaceStandard, GeometrySurfaceSandblasted, GeometrySurfaceCrossHatched, GeometrySurfaceAny
            });

        /// <summary>
        /// Cylinder finishes leave out the cross-hatched option that plates offer.
        /// </summary>
        public static readonly ReadOnlyCollection<KeyValuePair<string, double>> CylinderSurfaceFinishes =
            new ReadOnlyCollection<KeyValuePair<string, double>>(new[]
                { GeometrySurfaceStandard, GeometrySurfaceSandblasted, GeometrySurfaceAny });
    }
}
