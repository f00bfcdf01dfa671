/*
 * Converts DMA clamp geometry and sample dimensions between DMAClampGeometry objects and the JSON
 * bodies of ARES REST calls, in both directions. Lengths are kept in metres on the clamp and sent
 * as millimetres in JSON. GeometryToJson writes parameters only when the DMAClampHelpers flags or
 * the geometry type show they apply. TryValidateGeometryPatchParameters checks property names
 * against those same rules, while ApplyGeometryJson itself filters only spanMm by type. No state
 * is shared: every method is static and works only on the clamp and JObject it is given.
 */
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.Rheology.ARES.InstrumentAresG2
{
    /// <summary>
    /// Maps DMA geometry and sample-dimension JSON payloads for ARES REST calls.
    /// </summary>
    internal static class AresDmaRestJsonMapper
    {
        /// <summary>
        /// A null clamp produces geometryType "NoClampDMA" with an empty geometryParameters object.
        /// geometryId is added only when it is non-empty.
        /// </summary>
        internal static JObject GeometryToJson(DMAClampGeometry clamp, string geometryId = null)
        {
            if (clamp == null)
            {
                var empty = new JObject
                {
                    ["geometryType"] = "NoClampDMA",
                    ["geometryParameters"] = new JObject()
                };
                if (!string.IsNullOrEmpty(geometryId))
                {
                    empty["geometryId"] = geometryId;
                }
                return empty;
            }

            var geometryType = DMAClampHelpers.GetDMAClampType(clamp).ToString();
            var parms = new JObject();

            if (DMAClampHelpers.GetShowCompliance(clamp))
            {
                parms["clampCompliance"] = clamp.ClampCompliance;
                // A spacer compliance of exactly 0.0 is left out of the JSON.
                if (clamp.ClampSpacerCompliance != 0.0)
                    parms["clampSpacerCompliance"] = clamp.ClampSpacerCompliance;
            }

            if (DMAClampHelpers.GetShowFilmCompliance(clamp.GeomType))
            {
                parms["filmCompliance"] = clamp.FilmCompliance;
            }

            if (clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.PARALLEL_PLATE_DMA)
            {
                // BendingMoment is held in metres and sent as a span in millimetres, so 0.02
                // becomes spanMm 20.
                parms["spanMm"] = clamp.BendingMoment * 1000.0;
            }

            if (clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_SINGLE_CANTILEVER)
            {
                parms["linearStressConstant"] = clamp.LinearStressConstDim;
                parms["linearStrainConstant"] = clamp.LinearStrainConstDim;
            }

            if (DMAClampHelpers.GetShowMass(clamp.GeomType))
            {
                parms["geometryMassKg"] = clamp.GetFactor(RheologyScalarIds.GeometryMass);
                // A calibration date of DateTime.MinValue means no date and is left out. Any other
                // date is written in the round-trip "o" format with invariant culture.
                if (clamp.GeometryToolMassCalDate != DateTime.MinValue)
                    parms["geometryToolMassCalibratedAt"] = clamp.GeometryToolMassCalDate.ToString("o", CultureInfo.InvariantCulture);
            }

            var json = new JObject
            {
                ["geometryType"] = geometryType,
                ["geometryParameters"] = parms
            };
            if (!string.IsNullOrEmpty(geometryId))
            {
                json["geometryId"] = geometryId;
            }
            return json;
        }

        internal static void ApplyGeometryJson(DMAClampGeometry clamp, JObject body, bool patchOnly)
        {
            if (clamp == null || body == null) return;

            // The geometry type may change only on a full update. Names are parsed
            // case-insensitively, and an empty or unknown name leaves the type unchanged. The type
            // is set before the parameters so that the spanMm check below sees the new type.
            if (!patchOnly && body["geometryType"] != null)
            {
                var typeName = body["geometryType"]?.Value<string>();
                if (!string.IsNullOrEmpty(typeName) &&
                    Enum.TryParse<GeometryType>(typeName, true, out var geom))
                {
                    DMAClampHelpers.SetSimpleStepType(clamp, geom);
                }
            }

            // When there is no geometryParameters object, the body itself is read as a flat
            // parameter object.
            var parms = body["geometryParameters"] as JObject ?? body;

            // spanMm is the only key filtered by type here; it converts back to metres, so 20
            // becomes 0.02. Every other key present is applied whatever the geometry type.
            if (parms["spanMm"] != null && clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.PARALLEL_PLATE_DMA)
                clamp.BendingMoment = parms["spanMm"].Value<double>() / 1000.0;

            if (parms["clampCompliance"] != null)
                clamp.ClampCompliance = parms["clampCompliance"].Value<double>();
            if (parms["clampSpacerCompliance"] != null)
                clamp.ClampSpacerCompliance = parms["clampSpacerCompliance"].Value<double>();
            if (parms["filmCompliance"] != null)
                clamp.FilmCompliance = parms["filmCompliance"].Value<double>();
            if (parms["linearStressConstant"] != null)
                clamp.LinearStressConstDim = parms["linearStressConstant"].Value<double>();
            if (parms["linearStrainConstant"] != null)
                clamp.LinearStrainConstDim = parms["linearStrainConstant"].Value<double>();
            // The calibration-date keys that GeometryToJson writes are not read back here.
            if (parms["geometryMassKg"] != null)
                clamp.SetFactor(RheologyScalarIds.GeometryMass, parms["geometryMassKg"].Value<double>());
        }

        internal static JObject SampleDimensionsToJson(DMAClampGeometry clamp)
        {
            var geometryType = DMAClampHelpers.GetDMAClampType(clamp).ToString();

            var json = new JObject
            {
                ["geometryType"] = geometryType
            };

            // The keys depend on the geometry type. A type with no case gets only geometryType.
            switch (clamp.GeomType)
            {
                case SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_TENSION:
                case SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_DUAL_CANTILEVER:
                case SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_SHEAR:
                    json["lengthMm"] = MetersToMm(clamp.Length);
                    json["widthMm"] = MetersToMm(clamp.Width);
                    json["thicknessMm"] = MetersToMm(clamp.Thickness);
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.PARALLEL_PLATE_DMA:
                    json["widthMm"] = MetersToMm(clamp.Width);
                    json["thicknessMm"] = MetersToMm(clamp.Thickness);
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.DUAL_CYLINDER_DMA:
                case SimpleStepGeometry.SimpleStepGeomType.SOLID_CYILNDRICAL_SHEAR_DMA:
                    json["widthMm"] = MetersToMm(clamp.Width);
                    json["thicknessMm"] = MetersToMm(clamp.Thickness);
                    if (clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.SOLID_CYILNDRICAL_SHEAR_DMA)
                        json["diameterMm"] = MetersToMm(clamp.OuterDiameter);
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_COMPRESSION:
                    json["thicknessMm"] = MetersToMm(clamp.Thickness);
                    json["widthMm"] = MetersToMm(clamp.Width);
                    // For compression, Length is reported as heightMm.
                    json["heightMm"] = MetersToMm(clamp.Length);
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.FIBER_DMA:
                    // Fiber values are written as stored, with no millimetre conversion; the
                    // measurement type is truncated to an int.
                    json["fiberDenier"] = clamp.GetDimension(RheologyScalarIds.FiberDenier);
                    json["fiberTex"] = clamp.GetDimension(RheologyScalarIds.FiberTex);
                    json["fiberMeasurementType"] = (int)clamp.GetDimension(RheologyScalarIds.FiberMeasurementType);
                    break;
            }

            return json;
        }

        internal static void ApplySampleDimensionsJson(DMAClampGeometry clamp, JObject body)
        {
            if (clamp == null || body == null) return;

            // Every key present is applied whatever the geometry type. lengthMm and heightMm both
            // set Length and heightMm runs second, so a body with lengthMm 10 and heightMm 5
            // leaves Length at 0.005.
            if (body["lengthMm"] != null) clamp.Length = MmToMeters(body["lengthMm"].Value<double>());
            if (body["widthMm"] != null) clamp.Width = MmToMeters(body["widthMm"].Value<double>());
            if (body["thicknessMm"] != null) clamp.Thickness = MmToMeters(body["thicknessMm"].Value<double>());
            if (body["heightMm"] != null) clamp.Length = MmToMeters(body["heightMm"].Value<double>());
            if (body["diameterMm"] != null) clamp.OuterDiameter = MmToMeters(body["diameterMm"].Value<double>());
            if (body["fiberDenier"] != null) clamp.SetDimension(RheologyScalarIds.FiberDenier, body["fiberDenier"].Value<double>());
            if (body["fiberTex"] != null) clamp.SetDimension(RheologyScalarIds.FiberTex, body["fiberTex"].Value<double>());
            if (body["fiberMeasurementType"] != null)
                clamp.SetDimension(RheologyScalarIds.FiberMeasurementType, body["fiberMeasurementType"].Value<double>());
        }

        internal static bool TryValidateGeometryPatchParameters(DMAClampGeometry clamp, JObject parms, out string error)
        {
            // A null clamp or a null parameter object counts as valid, with error left null.
            error = null;
            if (clamp == null || parms == null)
                return true;

            // Checking stops at the first property that does not apply; the error names that
            // property and the clamp's DMA type.
            foreach (var prop in parms.Properties())
            {
                if (!IsPatchParameterApplicable(clamp, prop.Name))
                {
                    error = $"Property '{prop.Name}' is not applicable to geometry type '{DMAClampHelpers.GetDMAClampType(clamp)}'.";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlisted names, including geometryType or geometryParameters if they appear inside the
        /// parameter object, fall to the default and are rejected. The calibration-date names pass
        /// whenever their section is shown, even though ApplyGeometryJson ignores them.
        /// </summary>
        private static bool IsPatchParameterApplicable(DMAClampGeometry clamp, string name)
        {
            switch (name)
            {
                case "spanMm":
                    return clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.PARALLEL_PLATE_DMA;
                case "linearStressConstant":
                case "linearStrainConstant":
                    return clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.DMA_RECTANGULAR_SINGLE_CANTILEVER;
                case "clampCompliance":
                case "clampSpacerCompliance":
                case "clampComplianceCalibratedAt":
                    return DMAClampHelpers.GetShowCompliance(clamp);
                case "filmCompliance":
                case "filmComplianceCalibratedAt":
                    return DMAClampHelpers.GetShowFilmCompliance(clamp.GeomType);
                case "geometryMassKg":
                case "geometryToolMassCalibratedAt":
                    return DMAClampHelpers.GetShowMass(clamp.GeomType);
                default:
                    return false;
            }
        }

        /// <summary>
        /// For example, a thickness of 0.0015 m becomes 1.5 mm, and MmToMeters turns 1.5 back into
        /// 0.0015.
        /// </summary>
        internal static double MetersToMm(double m) => m * 1000.0;
        internal static double MmToMeters(double mm) => mm / 1000.0;
    }
}
