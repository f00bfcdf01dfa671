/*
 * Checks whether a rheometer geometry meets a set of string criteria keyed by
 * GeometryValidationItem, and reports a fail reason when it doesn't. There are two public entry
 * points: one decodes a geometry-coding serial number through a shared GeometryCodingTable, and
 * the other reads scalar values from an IRheologyGeometry. Both parse the required GeometryType
 * criterion, require the geometry's type to match it, and then switch to a per-type private
 * validator. Each per-type validator tests its optional criteria in a fixed order and stops at the
 * first failure. The shared IsValid helpers turn each criterion string into a typed value and
 * compare it with the actual one.
 */
using System;
using Immutable2;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    /// <summary>
    /// Stateless apart from the geometry table read by the serial-number overload; every method
    /// returns true with failReason None, or false with one fail reason.
    /// </summary>
    public static class BqrMethodGeometryValidation
    {
        /// <summary>
        /// Validates by undesrtanding geometry code.
        /// </summary>
        public static bool Validate(long serialNumber, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // The serial number is screened before the table is consulted, so an unrecognised
            // number yields InvalidSerialNumber even when the criteria themselves could not be
            // parsed.
            if (!GeometryCodingTable.IsGeometryCodingSerialNumber(serialNumber))
            {
                failReason = BqrMethodGeometryValidationFailReason.InvalidSerialNumber;
                return false;
            }

            // The entry supplies type, dimensions, material, surface, disposability and
            // solvent-trap flags, all compared below without further table calls.
            var geomCodingEntry = geometryTable.GetEntry(serialNumber);

            // GeometryType is the one criterion read with Get rather than TryGet. Enum.TryParse is
            // case-sensitive here and also accepts a numeric string, so "2" parses to whatever
            // member has that value.
            if (!Enum.TryParse(criteria.Get(GeometryValidationItem.GeometryType), out CTGeometryTypeEnum criteriaGeomType))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            // The coded type and the criterion enum are the same type, so this is a direct
            // comparison; a mismatch ends validation before any type-specific checks run.
            if (geomCodingEntry.GeomType != criteriaGeomType)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            // Each case passes the same entry and criteria on; the chosen helper sets failReason
            // on every path.
            switch (criteriaGeomType)
            {
                case CTGeometryTypeEnum.gtPLATE:
                    return ValidatePlate(geomCodingEntry, criteria, out failReason);
                case CTGeometryTypeEnum.gtCONE:
                    return ValidateCone(geomCodingEntry, criteria, out failReason);
                case CTGeometryTypeEnum.gtDWCC:
                    return ValidateDoubleCylinder(geomCodingEntry, criteria, out failReason);
                case CTGeometryTypeEnum.DIN:
                    return ValidateDinCylinder(geomCodingEntry, criteria, out failReason);
                case CTGeometryTypeEnum.Recessed:
                    return ValidateRecessedCylinder(geomCodingEntry, criteria, out failReason);
                case CTGeometryTypeEnum.Vane:
                    return ValidateVaneCylinder(geomCodingEntry, criteria, out failReason);
                // A geometry type that parsed and matched but has no validator here is reported as
                // NotSupported, not UnmetCriteria.
                default:
                    failReason = BqrMethodGeometryValidationFailReason.NotSupported;
                    return false;
            }
        }

        /// <summary>
        /// Validates by undesrtanding geometry scalars.
        /// </summary>
        public static bool Validate(IRheologyGeometry geometry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // Unlike the serial-number overload, parsing comes first, so a null geometry with an
            // unparsable GeometryType reports CriteriaParsingError rather than UnmetCriteria.
            if (!Enum.TryParse(criteria.Get(GeometryValidationItem.GeometryType), out CTGeometryTypeEnum criteriaGeomType))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            // A missing geometry is treated as one that fails the criteria, not as an error.
            if (geometry == null)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            var geomType = geometry.Type;

            // The criterion enum is converted with EnumToGeometryType before comparison, because
            // geometry.Type is not the same type as CTGeometryTypeEnum.
            if (geomType != GeometryCodingEntry.EnumToGeometryType(criteriaGeomType))
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            // These calls pick the IGeometryScalars overloads, which read named scalars instead of
            // coded entry fields.
            switch (criteriaGeomType)
            {
                case CTGeometryTypeEnum.gtPLATE:
                    return ValidatePlate(geometry, criteria, out failReason);
                case CTGeometryTypeEnum.gtCONE:
                    return ValidateCone(geometry, criteria, out failReason);
                case CTGeometryTypeEnum.gtDWCC:
                    return ValidateDoubleCylinder(geometry, criteria, out failReason);
                case CTGeometryTypeEnum.DIN:
                    return ValidateDinCylinder(geometry, criteria, out failReason);
                case CTGeometryTypeEnum.Recessed:
                    return ValidateRecessedCylinder(geometry, criteria, out failReason);
                case CTGeometryTypeEnum.Vane:
                    return ValidateVaneCylinder(geometry, criteria, out failReason);
                default:
                    failReason = BqrMethodGeometryValidationFailReason.NotSupported;
                    return false;
            }
        }

        /// <summary>
        /// Checks run in this order: disposable, diameter, material, surface finish, solvent trap.
        /// Any criterion absent from the dictionary is skipped.
        /// </summary>
        private static bool ValidatePlate(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.RequireDisposable, out string requireDisposable))
            {
                bool criteriaReqDisposable;
                // bool.TryParse accepts "true" or "false" in any letter case, with surrounding
                // white space; anything else is a parsing error.
                if (!bool.TryParse(requireDisposable, out criteriaReqDisposable))
                {
                    failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                    return false;
                }

                // Disposability is compared as an exact bool, as in the scalar overload, and
                // checking goes on to the size, material, surface and solvent trap criteria.
                if (criteriaReqDisposable != entry.Disposable)
                {
                    failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                    return false;
                }
            }

            // The stored dimension is divided by 0.001, i.e. multiplied by 1000, before comparing.
            // A stored 0.04 compares as 40, so a criterion of "40" within 0.5 passes.
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, entry.DimensionA / 0.001, 0.5, out failReason))
            {
                return false;
            }

            // T is inferred from entry.Material, so the criterion string must name a member of
            // that enum.
            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidEnumCriterion(material, entry.Material, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.SurfaceFinish, out string surfaceFinish) &&
                !IsValidEnumCriterion(surfaceFinish, entry.Surface, out failReason))
            {
                return false;
            }

            // entry.SolvTrap is a bool, so this resolves to the bool overload of
            // IsValidBoolCriterion, not the double one.
            if (criteria.TryGet(GeometryValidationItem.InstallSolventTrap, out string installSolventTrap) &&
                !IsValidBoolCriterion(installSolventTrap, entry.SolvTrap, out failReason))
            {
                return false;
            }

            // Reached only when every criterion present was met; criteria that are absent impose
            // nothing.
            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// A cone checks two dimensions, then material and solvent trap; it has no disposable or
        /// surface-finish check.
        /// </summary>
        private static bool ValidateCone(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, entry.DimensionA / 0.001, 0.5, out failReason))
            {
                return false;
            }

            // DimensionB is divided by 3600 before comparing, so a stored 7200 compares as 2, and
            // a criterion of "2.4" passes while "2.6" fails.
            if (criteria.TryGet(GeometryValidationItem.DimensionB, out string dimensionB) &&
                !IsValidDimension(dimensionB, entry.DimensionB / 3600d, 0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidEnumCriterion(material, entry.Material, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.InstallSolventTrap, out string installSolventTrap) &&
                !IsValidBoolCriterion(installSolventTrap, entry.SolvTrap, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Uses DimensionA and material like the others, plus surface finish; no solvent-trap
        /// check.
        /// </summary>
        private static bool ValidateDinCylinder(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, entry.DimensionA / 0.001, 0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidEnumCriterion(material, entry.Material, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.SurfaceFinish, out string surfaceFinish) &&
                !IsValidEnumCriterion(surfaceFinish, entry.Surface, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Only diameter and material are checked for this type.
        /// </summary>
        private static bool ValidateRecessedCylinder(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, entry.DimensionA / 0.001, 0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidEnumCriterion(material, entry.Material, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Only DimensionA is checked; all other criteria in the dictionary are ignored for this
        /// type.
        /// </summary>
        private static bool ValidateVaneCylinder(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, entry.DimensionA / 0.001, 0.5, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Double cylinders are sized by DimensionB rather than DimensionA, so a DimensionA
        /// criterion is ignored for them.
        /// </summary>
        private static bool ValidateDoubleCylinder(GeometryCodingEntry entry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionB, out string dimensionB) &&
                !IsValidDimension(dimensionB, entry.DimensionB / 0.001, 0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidEnumCriterion(material, entry.Material, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Parses the target and accepts it when |target − actual| ≤ maxError; callers pass the
        /// actual value already scaled into the criterion's units.
        /// </summary>
        private static bool IsValidDimension(string dimensionStr, double actualDimension, double maxError,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // double.TryParse uses the current culture, so the decimal separator expected in
            // dimensionStr follows it.
            if (!double.TryParse(dimensionStr, out double targetDimension))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            var dimError = Math.Abs(targetDimension - actualDimension);
            // The bound is inclusive: with target 40 and maxError 0.5, actual 40.5 passes while
            // 40.6 fails. NaN actual values give a NaN error, which is not greater than 0.5 and so
            // passes.
            if (dimError > maxError)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Used with coded entries, where the actual flag is already a bool.
        /// </summary>
        private static bool IsValidBoolCriterion(string criterionStr, bool actualValue, out BqrMethodGeometryValidationFailReason failReason)
        {
            if (!bool.TryParse(criterionStr, out bool criterion))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            if (criterion != actualValue)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// The struct constraint is needed by Enum.TryParse&lt;T&gt;; T must be an enum type for
        /// the parse to succeed.
        /// </summary>
        private static bool IsValidEnumCriterion<T>(string criterionStr, T actualValue, out BqrMethodGeometryValidationFailReason failReason)
            where T : struct
        {
            if (!Enum.TryParse(criterionStr, out T criterion))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            // Equals compares the parsed enum with the boxed actual value, so both the type and
            // the value must match.
            if (!criterion.Equals(actualValue))
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Mirrors the coded-entry plate check in the same order, but reads scalars and converts
        /// them through the double-based helpers.
        /// </summary>
        private static bool ValidatePlate(IGeometryScalars geometry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // GetMiscellaneous yields a double here, so the double overload of
            // IsValidBoolCriterion applies and treats any non-zero value as true.
            if (criteria.TryGet(GeometryValidationItem.RequireDisposable, out string requireDisposable) &&
                !IsValidBoolCriterion(requireDisposable, geometry.GetMiscellaneous(RheologyScalarIds.Disposable), out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, geometry.GetDimension(RheologyScalarIds.Diameter) / 0.001, 0.5, out failReason))
            {
                return false;
            }

            // Material is stored as a numeric index, so the criterion enum goes through
            // IsValidMaterial instead of IsValidEnumCriterion.
            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidMaterial(material, geometry.GetMiscellaneous(RheologyScalarIds.GeometryMaterial), out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.SurfaceFinish, out string surfaceFinish) &&
                !IsValidSurface(surfaceFinish, geometry.GetMiscellaneous(RheologyScalarIds.SurfaceFinish), out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.InstallSolventTrap, out string installSolventTrap) &&
                !IsValidBoolCriterion(installSolventTrap, geometry.GetMiscellaneous(RheologyScalarIds.SolventTrap), out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Diameter is scaled by 1000 and the angle divided by 3600, matching the coded-entry cone
        /// check so both overloads compare in the same units.
        /// </summary>
        private static bool ValidateCone(IGeometryScalars geometry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA, geometry.GetDimension(RheologyScalarIds.Diameter) / 0.001, 0.5, out failReason))
            {
                return false;
            }

            // The Angle scalar takes the DimensionB role here; a stored 3600 compares as 1.
            if (criteria.TryGet(GeometryValidationItem.DimensionB, out string dimensionB) &&
                !IsValidDimension(dimensionB, geometry.GetDimension(RheologyScalarIds.Angle) / 3600d, 0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidMaterial(material, geometry.GetMiscellaneous(RheologyScalarIds.GeometryMaterial), out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.InstallSolventTrap, out string installSolventTrap) &&
                !IsValidBoolCriterion(installSolventTrap, geometry.GetMiscellaneous(RheologyScalarIds.SolventTrap), out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Same criteria as the coded DIN check, with an added bob-type gate that the coded-entry
        /// version does not have.
        /// </summary>
        private static bool ValidateDinCylinder(IGeometryScalars geometry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // The bob-type scalar is truncated by the int cast, so 0.9 counts as 0 and passes,
            // while 1.0 fails. This runs before any criterion, so it fails even when no criteria
            // apply.
            if ((int)geometry.GetDimension(ARScalarIds.ARConcentricCylindersBobType) != 0)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA,
                    geometry.GetDimension(RheologyScalarIds.GeometryBobDiameter) / 0.001,
                    0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidMaterial(material,
                    geometry.GetMiscellaneous(RheologyScalarIds.GeometryMaterial),
                    out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.SurfaceFinish, out string surfaceFinish) &&
                !IsValidSurface(surfaceFinish,
                    geometry.GetMiscellaneous(RheologyScalarIds.SurfaceFinish),
                    out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        private static bool ValidateRecessedCylinder(IGeometryScalars geometry,
            IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // Same gate as the DIN check but requiring bob type 1; a geometry with bob type 0
            // fails here even if its diameter and material match.
            if ((int)geometry.GetDimension(ARScalarIds.ARConcentricCylindersBobType) != 1)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA,
                    geometry.GetDimension(RheologyScalarIds.GeometryBobDiameter) / 0.001,
                    0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidMaterial(material,
                    geometry.GetMiscellaneous(RheologyScalarIds.GeometryMaterial),
                    out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        private static bool ValidateVaneCylinder(IGeometryScalars geometry, IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // Requires bob type 2 before the diameter check; no material or surface criterion is
            // considered for this type.
            if ((int)geometry.GetDimension(ARScalarIds.ARConcentricCylindersBobType) != 2)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.DimensionA, out string dimensionA) &&
                !IsValidDimension(dimensionA,
                    geometry.GetDimension(RheologyScalarIds.GeometryBobDiameter) / 0.001,
                    0.5, out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// No bob-type gate is applied here, unlike the other three cylinder checks.
        /// </summary>
        private static bool ValidateDoubleCylinder(IGeometryScalars geometry,
            IImmutableDictionary<GeometryValidationItem, string> criteria,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            // DimensionB is compared against the bob outside diameter scaled by 1000, so a stored
            // 0.0265 compares as 26.5.
            if (criteria.TryGet(GeometryValidationItem.DimensionB, out string dimensionB) &&
                !IsValidDimension(dimensionB,
                    geometry.GetDimension(RheologyScalarIds.GeometryBobOutsideDiameter) / 0.001,
                    0.5, out failReason))
            {
                return false;
            }

            if (criteria.TryGet(GeometryValidationItem.Material, out string material) &&
                !IsValidMaterial(material,
                    geometry.GetMiscellaneous(RheologyScalarIds.GeometryMaterial),
                    out failReason))
            {
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Compares a parsed CTMaterialEnum with a material index held as a double scalar.
        /// </summary>
        private static bool IsValidMaterial(string criterionStr, double actualValue, out BqrMethodGeometryValidationFailReason failReason)
        {
            if (!Enum.TryParse(criterionStr, out CTMaterialEnum material))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            // EnumToMaterialIndex supplies the index for the parsed material, and the scalar is
            // truncated by the cast, so a stored 2.7 compares as 2.
            if (GeometryCodingEntry.EnumToMaterialIndex(material) != (int)actualValue)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Compares a parsed CTSurfaceFinish with a surface index held as a double scalar.
        /// </summary>
        private static bool IsValidSurface(string criterionStr, double actualValue,
            out BqrMethodGeometryValidationFailReason failReason)
        {
            if (!Enum.TryParse(criterionStr, out CTSurfaceFinish surface))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            // The enum's numeric value is one above the stored index: an enum member whose value
            // is 3 matches a stored 2.0 (or 2.9 after truncation), and fails against 3.0.
            if ((int)surface - 1 != (int)actualValue)
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Reads a flag stored as a double: any magnitude above 1e-35 counts as true, so 0 and
        /// 1e-40 are false while 1 and −1 are true.
        /// </summary>
        private static bool IsValidBoolCriterion(string criterionStr, double actualValue, out BqrMethodGeometryValidationFailReason failReason)
        {
            if (!bool.TryParse(criterionStr, out bool criterion))
            {
                failReason = BqrMethodGeometryValidationFailReason.CriteriaParsingError;
                return false;
            }

            if (criterion != (Math.Abs(actualValue) > 1e-35))
            {
                failReason = BqrMethodGeometryValidationFailReason.UnmetCriteria;
                return false;
            }

            failReason = BqrMethodGeometryValidationFailReason.None;
            return true;
        }

        /// <summary>
        /// Created once when the class is first used and shared by every call of the serial-number
        /// overload.
        /// </summary>
        private static readonly GeometryCodingTable geometryTable = new GeometryCodingTable();
    }
}
