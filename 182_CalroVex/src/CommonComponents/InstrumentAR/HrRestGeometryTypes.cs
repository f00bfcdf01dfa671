/*
 * Translates between GeometryType values and the camelCase names used on the REST wire. The static
 * constructor fills a forward map and a case-insensitive reverse map through Register, and Map,
 * TryParse and SupportedTypesDescription read from them. A type without a registered name falls
 * back to its enum name with the first letter lower-cased, and parsing accepts registered names,
 * enum names and numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal static class HrRestGeometryTypes
    {
        /// <summary>
        /// Several wire names differ from the enum name: Couette is sent as "concentricCylinder"
        /// and DoubleWallCouette as "doubleConcentricCylinder".
        /// </summary>
        private static readonly Dictionary<GeometryType, string> TypeToWire = new Dictionary<GeometryType, string>();
        /// <summary>
        /// Lookups ignore case, so "ParallelPlate" and "parallelplate" both find ParallelPlate.
        /// </summary>
        private static readonly Dictionary<string, GeometryType> WireToType = new Dictionary<string, GeometryType>(StringComparer.OrdinalIgnoreCase);

        static HrRestGeometryTypes()
        {
            Register(GeometryType.ConeAndPlate, "coneAndPlate");
            Register(GeometryType.ParallelPlate, "parallelPlate");
            Register(GeometryType.ElectroRheologyParallelPlate, "electroRheologyParallelPlate");
            Register(GeometryType.SolidSampleRectangular, "solidSampleRectangular");
            Register(GeometryType.SolidSampleSubmersionClamps, "solidSampleSubmersionClamps");
            Register(GeometryType.SolidSampleCylindrical, "solidSampleCylindrical");
            Register(GeometryType.Couette, "concentricCylinder");
            Register(GeometryType.ElectroRheologyConcentricCylinders, "electroRheologyConcentricCylinders");
            Register(GeometryType.DoubleWallCouette, "doubleConcentricCylinder");
            Register(GeometryType.DoubleWallOSP, "doubleWallOsp");
            Register(GeometryType.PressureCell, "pressureCell");
            Register(GeometryType.HighSensitivityPressureCell, "highSensitivityPressureCell");
            Register(GeometryType.StarchCell, "starchCell");
            Register(GeometryType.ExtensionalFixture, "extensionalFixture");
            Register(GeometryType.ShearManual, "shearManual");
            Register(GeometryType.Interfacial, "interfacial");
            Register(GeometryType.Tribology, "tribology");
            Register(GeometryType.AnnularRingAndPlate, "annularRingAndPlate");
            Register(GeometryType.ShearCellPowder, "shearCellPowder");
            Register(GeometryType.FlowCellPowder, "flowCellPowder");
            Register(GeometryType.WallFrictionPowder, "wallFrictionPowder");
            Register(GeometryType.CompressibilityPowder, "compressibilityPowder");
            Register(GeometryType.RheoImpedanceParallelPlate, "rheoImpedanceParallelPlate");
            Register(GeometryType.Linear3ptBending, "linear3ptBending");
            Register(GeometryType.Linear2ptBending, "linear2ptBending");
            Register(GeometryType.Linear1ptBending, "linear1ptBending");
            Register(GeometryType.SingleCantilever, "singleCantilever");
            Register(GeometryType.DualCantilever, "dualCantilever");
            Register(GeometryType.TensionRectangular, "tensionRectangular");
            Register(GeometryType.TensionCylindrical, "tensionCylindrical");
            Register(GeometryType.CompressionRectangular, "compressionRectangular");
            Register(GeometryType.CompressionCylindrical, "compressionCylindrical");
            Register(GeometryType.LinearManual, "linearManual");
        }

        /// <summary>
        /// A null geometry gives "unknown"; an unregistered type gives its enum name with a
        /// lower-case first letter.
        /// </summary>
        internal static string Map(RheologyGeometry geom)
        {
            if (geom == null)
            {
                return "unknown";
            }

            if (TypeToWire.TryGetValue(geom.Type, out string wire))
            {
                return wire;
            }

            return ToCamelCase(geom.Type.ToString());
        }

        internal static bool TryParse(string wire, out GeometryType geometryType)
        {
            // -1 is treated as no type; any lookup that yields it counts as a failure.
            geometryType = (GeometryType)(-1);
            if (string.IsNullOrWhiteSpace(wire))
            {
                return false;
            }

            string normalized = wire.Trim();
            if (WireToType.TryGetValue(normalized, out geometryType))
            {
                return geometryType != (GeometryType)(-1);
            }

            // Accepts enum names in any case, and also numeric strings, which Enum.TryParse
            // converts even when no member has that value.
            if (Enum.TryParse(normalized, true, out geometryType) && geometryType != (GeometryType)(-1))
            {
                return true;
            }

            // The last attempt upper-cases the first letter, e.g. "starchCell" becomes
            // "StarchCell"; it runs only when that changes the text.
            string pascal = ToPascalCaseFromCamel(normalized);
            if (!string.Equals(pascal, normalized, StringComparison.Ordinal) &&
                Enum.TryParse(pascal, true, out geometryType) &&
                geometryType != (GeometryType)(-1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists only registered names, sorted ordinally and joined with ", "; types reachable only
        /// through the camelCase fallback are not included.
        /// </summary>
        internal static string SupportedTypesDescription()
        {
            string[] wires = TypeToWire.Values.OrderBy(v => v, StringComparer.Ordinal).ToArray();
            return string.Join(", ", wires);
        }

        /// <summary>
        /// A later call overwrites earlier entries for the same type in TypeToWire and for the same
        /// name in WireToType.
        /// </summary>
        internal static void Register(GeometryType type, string wire)
        {
            TypeToWire[type] = wire;
            WireToType[wire] = type;
        }

        /// <summary>
        /// Lower-cases only the first character, e.g. "DoubleWallOSP" becomes "doubleWallOSP".
        /// </summary>
        private static string ToCamelCase(string pascal)
        {
            if (string.IsNullOrEmpty(pascal))
            {
                return pascal;
            }

            if (pascal.Length == 1)
            {
                return pascal.ToLowerInvariant();
            }

            return char.ToLowerInvariant(pascal[0]) + pascal.Substring(1);
        }

        private static string ToPascalCaseFromCamel(string camel)
        {
            if (string.IsNullOrEmpty(camel))
            {
                return camel;
            }

            if (camel.Length == 1)
            {
                return camel.ToUpperInvariant();
            }

            return char.ToUpperInvariant(camel[0]) + camel.Substring(1);
        }
    }
}
