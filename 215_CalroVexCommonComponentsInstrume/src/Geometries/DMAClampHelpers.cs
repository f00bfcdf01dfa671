/*
 * Maps each DMA clamp geometry kind (a SimpleStepGeomType, sometimes paired with a
 * SimpleStepGeomSet of ShearPoke or TensionFilm) to its related settings. These cover allowed and
 * default sample shapes, the instrument GeometryType used for results, preload direction, gap
 * sign, Q800 shape codes, default dimensions, UI visibility flags and resource-based labels. The
 * helpers are switches or comparisons on the clamp's GeomType, some also reading GeomSet. Only
 * SetSimpleStepType, SetDefaultGeometryShape and SetDefaultDimensions write to the clamp.
 * GetDMAClampType and SetSimpleStepType convert in opposite directions, with the Sub variants of
 * GeometryType standing for the TensionFilm set. SetDefaultDimensions relies on GeomType already
 * being set, because the default shape and the per-type lengths are derived from it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Stateless holder of static lookups, so the helpers can be called in any order without setup.
    /// </summary>
    class DMAClampHelpers
    {
        const Preload defPreload = Preload.Extension;

        /// <summary>
        /// Returns a flags value of the sample shapes a clamp type accepts, built by OR-ing
        /// DMAShapeBits; for example, TensionFilmThick allows Rectangular75x8, Cylindrical, Strip
        /// and Fiber but not plain Rectangular. Unlisted types fall back to Rectangular or Strip.
        /// </summary>
        internal static DMAShapeBits GetSampleShapes(SimpleStepGeomType clampType)
        {
            switch (clampType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Rectangular75x8 | DMAShapeBits.Cylindrical | DMAShapeBits.Strip;
                case SimpleStepGeomType.ShearPokeBladeFilm:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Rectangular75x8 | DMAShapeBits.Cylindrical | DMAShapeBits.Strip;
                case SimpleStepGeomType.ShearRectangularFilm:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Cylindrical | DMAShapeBits.Tubular | DMAShapeBits.Strip;
                case SimpleStepGeomType.TensionFilmThin:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Cylindrical | DMAShapeBits.Strip;
                case SimpleStepGeomType.ShearPokeRoundPlate:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Rectangular75x8 | DMAShapeBits.Cylindrical | DMAShapeBits.Strip;
                case SimpleStepGeomType.TensionFilmThick:
                    return DMAShapeBits.Rectangular75x8 | DMAShapeBits.Cylindrical | DMAShapeBits.Strip | DMAShapeBits.Fiber;
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    return DMAShapeBits.Cylindrical | DMAShapeBits.Tubular | DMAShapeBits.Strip;
                case SimpleStepGeomType.ShearPokeCylindricalFluid:
                    return DMAShapeBits.Custom;
                case SimpleStepGeomType.ThreePointBend:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Rectangular75x8 | DMAShapeBits.Cylindrical | DMAShapeBits.Strip;
                default:
                    return DMAShapeBits.Rectangular | DMAShapeBits.Strip;
            }
        }

        /// <summary>
        /// Picks the shape a clamp type starts with; for every case, including the default, the
        /// returned shape is one of the bits GetSampleShapes allows for the same type, so a freshly
        /// defaulted clamp never starts on a disallowed shape.
        /// </summary>
        internal static DMAClampShape GetDefaultSampleShape(SimpleStepGeomType clampType)
        {
            switch (clampType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ShearPokeBladeFilm:
                case SimpleStepGeomType.ShearPokeRoundPlate:
                    return DMAClampShape.Rectangular;

                case SimpleStepGeomType.ShearRectangularFilm:
                case SimpleStepGeomType.TensionFilmThin:
                    return DMAClampShape.Rectangular;
                
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    return DMAClampShape.Cylindrical;

                case SimpleStepGeomType.TensionFilmThick:
                    return DMAClampShape.Rectangular75x8;

                case SimpleStepGeomType.ShearPokeCylindricalFluid:
                    return DMAClampShape.Custom;

                case SimpleStepGeomType.ThreePointBend:
                    return DMAClampShape.Rectangular;

                default:
                    return DMAClampShape.Rectangular;
            }
        }

        /// <summary>
        /// Converts the clamp's type and set into the instrument GeometryType. The set only matters
        /// for ShearPokeBladeFilm, ShearRectangularFilm and ShearPokeRoundPlate, where TensionFilm
        /// selects the Sub variant; every other type maps to one GeometryType whatever its set.
        /// Unlisted types map to the same value as ShearPokeCylindricalFluid.
        /// </summary>
        internal static InstrumentGeneral.GeometryType GetDMAClampType(DMAClampGeometry dmaClamp)
        {
            SimpleStepGeomSet geomSet = dmaClamp.GeomSet;
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                    return InstrumentGeneral.GeometryType.SolidClampTor_32mm;
                case SimpleStepGeomType.ShearPokeBladeFilm:
                    return geomSet == SimpleStepGeomSet.TensionFilm ? InstrumentGeneral.GeometryType.FilmClampTor_10mmSub : InstrumentGeneral.GeometryType.FilmClampTor_10mm;
                case SimpleStepGeomType.ShearRectangularFilm:
                    return geomSet == SimpleStepGeomSet.TensionFilm ? InstrumentGeneral.GeometryType.FilmClampShear_5mmSub : InstrumentGeneral.GeometryType.FilmClampShear_5mm;
                case SimpleStepGeomType.TensionFilmThin:
                    return InstrumentGeneral.GeometryType.FilmClampTens_15_5mm;
                case SimpleStepGeomType.ShearPokeRoundPlate:
                    return geomSet == SimpleStepGeomSet.TensionFilm ? InstrumentGeneral.GeometryType.SolidClampParallelPlateSM_50mmSub : InstrumentGeneral.GeometryType.SolidClampParallelPlateSM_50mm;
                case SimpleStepGeomType.TensionFilmThick:
                    return InstrumentGeneral.GeometryType.FilmClampTens_10mm;
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    return InstrumentGeneral.GeometryType.FilmClampShear_10mm;
                case SimpleStepGeomType.ShearPokeCylindricalFluid:
                    return InstrumentGeneral.GeometryType.SolidClampShear_17_5mm;
                case SimpleStepGeomType.ThreePointBend:
                    return InstrumentGeneral.GeometryType.SolidClampBend_35mm;
                default:
                    return InstrumentGeneral.GeometryType.SolidClampShear_17_5mm;
            }
        }

        /// <summary>
        /// Inverse of GetDMAClampType; for example, FilmClampTor_10mmSub sets ShearPokeBladeFilm
        /// with TensionFilm, and GetDMAClampType then returns FilmClampTor_10mmSub again.
        /// </summary>
        internal static void SetSimpleStepType(DMAClampGeometry dmaClamp, InstrumentGeneral.GeometryType geomType)
        {
            // The set is reset before the switch so that a clamp previously in TensionFilm drops
            // back to ShearPoke unless a Sub value is passed. A GeometryType with no case still
            // gets this reset but keeps its old GeomType.
            dmaClamp.GeomSet = SimpleStepGeomSet.ShearPoke; // default, unless a FilmSub is specified.
            switch (geomType)
            {
                case InstrumentGeneral.GeometryType.SolidClampTor_32mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeBlade;
                    break;
                case InstrumentGeneral.GeometryType.SolidClampBend_35mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ThreePointBend;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampTor_10mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeBladeFilm;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampTor_10mmSub:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeBladeFilm;
                    dmaClamp.GeomSet = SimpleStepGeomSet.TensionFilm;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampShear_5mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearRectangularFilm;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampShear_5mmSub:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearRectangularFilm;
                    dmaClamp.GeomSet = SimpleStepGeomSet.TensionFilm;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampShear_10mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeCylindricalFilm;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampTens_10mm:
                    dmaClamp.GeomType = SimpleStepGeomType.TensionFilmThick;
                    break;
                case InstrumentGeneral.GeometryType.SolidClampParallelPlateSM_50mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeRoundPlate;
                    break;
                case InstrumentGeneral.GeometryType.SolidClampParallelPlateSM_50mmSub:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeRoundPlate;
                    dmaClamp.GeomSet = SimpleStepGeomSet.TensionFilm;
                    break;
                case InstrumentGeneral.GeometryType.SolidClampShear_17_5mm:
                    dmaClamp.GeomType = SimpleStepGeomType.ShearPokeCylindricalFluid;
                    break;
                case InstrumentGeneral.GeometryType.FilmClampTens_15_5mm:
                    dmaClamp.GeomType = SimpleStepGeomType.TensionFilmThin;
                    break;
            }
        }

        /// <summary>
        /// Default preload direction for the clamp. Only ShearPokeBladeFilm and TensionFilmThick
        /// depend on the set: Extension in TensionFilm, Compression otherwise. Fluid,
        /// TensionFilmThin and unlisted types use Extension; the remaining types use Compression.
        /// </summary>
        internal static Preload GetDMAPreloadDirDef(DMAClampGeometry dmaClamp)
        {
            bool bTensionMode = dmaClamp.GeomSet == SimpleStepGeomSet.TensionFilm;
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                    return Preload.Compression;
                case SimpleStepGeomType.ShearPokeBladeFilm:
                    return bTensionMode ? Preload.Extension : Preload.Compression;
                case SimpleStepGeomType.ShearRectangularFilm:
                    return Preload.Compression;
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    return Preload.Compression;
                case SimpleStepGeomType.TensionFilmThick:
                    return bTensionMode ? Preload.Extension : Preload.Compression;
                case SimpleStepGeomType.ShearPokeRoundPlate:
                    return Preload.Compression;
                case SimpleStepGeomType.ShearPokeCylindricalFluid:
                    return Preload.Extension;
                case SimpleStepGeomType.ThreePointBend:
                    return Preload.Compression;
                case SimpleStepGeomType.TensionFilmThin:
                    return Preload.Extension;
                default:
                    return Preload.Extension;
            }
        }

        /// <summary>
        /// Returns the sign (+1 or -1) applied to the gap for the current preload direction. The
        /// five listed types map Compression to +1; all others invert it, so TensionFilmThin with
        /// Extension gives +1 and with Compression gives -1.
        /// </summary>
        internal static int GapDirection(IDmaClamp dmaClamp)
        {
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ShearRectangularFilm:
                case SimpleStepGeomType.ShearPokeRoundPlate:
                case SimpleStepGeomType.ThreePointBend:
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    return dmaClamp.PreloadDir == Preload.Compression ? +1 : -1;

                default:
                    return dmaClamp.PreloadDir == Preload.Compression ? -1: +1;
            }
        }

        /// <summary>
        /// True only for ShearPokeBladeFilm and TensionFilmThick, the same two types that
        /// SetDefaultDimensions gives a ClampRefDisplacement default and GetGapName labels as
        /// sample length.
        /// </summary>
        internal static bool ShowZeroSpacer(DMAClampGeometry dmaClamp)
        {
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBladeFilm:
                case SimpleStepGeomType.TensionFilmThick:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Auto tension is offered for every type except ShearPokeBlade, ThreePointBend and
        /// TensionFilmThin.
        /// </summary>
        internal static bool CanUseAutoTension(DMAClampGeometry dmaClamp)
        {
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ThreePointBend:
                case SimpleStepGeomType.TensionFilmThin:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Combines the clamp type with its chosen sample shape to get a Q800GeomShape. Each type
        /// checks only the shapes it handles; a shape it does not list breaks out of the switch and
        /// reaches the FluidConcentric return at the end, as does any type with no case.
        /// </summary>
        public static Q800GeomShape GetQ800GeomShape(DMAClampGeometry dmaClamp)
        {
            // Read once so every comparison in a case tests the same shape value.
            DMAClampShape customShapeType = dmaClamp.GeomShape;
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ThreePointBend:
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.SolidRectTorsional;
                    if (customShapeType == DMAClampShape.Rectangular75x8) return Q800GeomShape.SolidRectTorsional75x8;
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.SolidCylinder;
                    break;
                case SimpleStepGeomType.ShearPokeBladeFilm:
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.FilmRectTorsional;
                    if (customShapeType == DMAClampShape.Rectangular75x8) return Q800GeomShape.FilmRectTorsional75x8;
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.FilmCylinder;
                    if (customShapeType == DMAClampShape.Strip) return Q800GeomShape.FilmStrip;
                    break;
                case SimpleStepGeomType.ShearRectangularFilm:
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.FilmCylinderShear;
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.FilmRectShear;
                    if (customShapeType == DMAClampShape.Tubular) return Q800GeomShape.FilmTubeShear;
                    if (customShapeType == DMAClampShape.Strip) return Q800GeomShape.FilmStripShear;
                    break;
                case SimpleStepGeomType.TensionFilmThin:
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.FilmCylinderShearPoke;
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.FilmRectShearPoke;
                    // For TensionFilmThin a Tubular shape throws NotImplementedException rather
                    // than returning a value, so callers passing that pair get an exception.
                    if (customShapeType == DMAClampShape.Tubular) throw new System.NotImplementedException("No DMAClampShape.Tubular");
                    if (customShapeType == DMAClampShape.Strip) return Q800GeomShape.FilmStripShearPoke;
                    break;
                case SimpleStepGeomType.ShearPokeRoundPlate:
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.SolidRectTorsional;
                    if (customShapeType == DMAClampShape.Rectangular75x8) return Q800GeomShape.SolidRectTorsional75x8;
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.SolidCylinder;
                    break;
                case SimpleStepGeomType.TensionFilmThick:
                    if (customShapeType == DMAClampShape.Rectangular75x8) return Q800GeomShape.FilmRectTorsional75x8;
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.FilmCylinder;
                    if (customShapeType == DMAClampShape.Fiber) return Q800GeomShape.FilmFiber;
                    if (customShapeType == DMAClampShape.Strip) return Q800GeomShape.FilmStrip;
                    break;
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    if (customShapeType == DMAClampShape.Cylindrical) return Q800GeomShape.FilmCylinderShear;
                    if (customShapeType == DMAClampShape.Rectangular) return Q800GeomShape.FilmRectShear;
                    if (customShapeType == DMAClampShape.Tubular) return Q800GeomShape.FilmTubeShear;
                    if (customShapeType == DMAClampShape.Strip) return Q800GeomShape.FilmStripShear;
                    break;
                case SimpleStepGeomType.ShearPokeCylindricalFluid:
                    // The fluid type returns FluidConcentric without looking at the shape.
                    return Q800GeomShape.FluidConcentric;
            }
            // Fallback for unmatched type and shape pairs.
            return Q800GeomShape.FluidConcentric;
        }

        /// <summary>
        /// Resets the clamp to its default shape and dimensions. The steps run in order: shape from
        /// GeomType, shared width, thickness and length, per-type length overrides, compliance bar
        /// defaults, then fluid-only settings, so later steps overwrite earlier ones.
        /// </summary>
        public static void SetDefaultDimensions(DMAClampGeometry dmaClamp)
        {
            // Logs the clamp's type and shape before anything is changed.
            Trace.WriteLine(" **** SetDefaultDimensions() GeomType: " + dmaClamp.GeomType.ToString() + " GeomType: " + dmaClamp.GeomShape.ToString());
            // All assignments below happen inside a Transaction opened on the clamp and closed
            // when the using block ends, even if an exception is thrown.
            using (Transaction.On(dmaClamp))
            {
                // Runs first so the shape matches the current GeomType before dimensions are
                // written.
                SetDefaultGeometryShape(dmaClamp);

                // Shared starting values; the switch below only replaces Length and, for two film
                // types, ClampRefDisplacement, so Width and Thickness keep these values for every
                // type.
                dmaClamp.Width = 0.0125;
                dmaClamp.Thickness = 0.001;
                dmaClamp.Length = 0.045;
                // For example, ThreePointBend ends with Length 0.0175 instead of 0.045, while
                // ShearRectangularFilm keeps 0.045 because its case does nothing.
                switch (dmaClamp.GeomType)
                {
                    case SimpleStepGeomType.ShearPokeBlade:
                        dmaClamp.Length = 0.035;
                        break;
                    case SimpleStepGeomType.ShearPokeBladeFilm:
                    case SimpleStepGeomType.TensionFilmThick:
                        // Only ShearPokeBladeFilm and TensionFilmThick receive a
                        // ClampRefDisplacement default; other types keep whatever value the clamp
                        // already had.
                        dmaClamp.ClampRefDisplacement = -0.0132715;
                        dmaClamp.Length = 0.020;
                        break;
                    case SimpleStepGeomType.ShearRectangularFilm:
                        break;
                    case SimpleStepGeomType.ShearPokeCylindricalFilm:
                        break;
                    case SimpleStepGeomType.ShearPokeRoundPlate:
                        dmaClamp.Length = 0.050;
                        break;
                    case SimpleStepGeomType.ShearPokeCylindricalFluid:
                        break;
                    case SimpleStepGeomType.TensionFilmThin:
                        break;
                    case SimpleStepGeomType.ThreePointBend:
                        dmaClamp.Length = 0.0175;
                        break;
                }

                // Called after the dimensions are set, still inside the same transaction.
                DMAClampComplianceBar.SetDefault(dmaClamp);

                // Extra settings applied only to the fluid clamp, after the compliance bar
                // defaults.
                if (dmaClamp.GeomType == SimpleStepGeomType.ShearPokeCylindricalFluid)
                {
                    dmaClamp.LinearStressConstDim = 1000;
                    dmaClamp.LinearStrainConstDim = 1000;
                    dmaClamp.ClampMotorDirection = MotorDirectionOverride.Auto;
                }
            }
        }

        /// <summary>
        /// Overwrites the clamp's shape with the type's default from GetDefaultSampleShape,
        /// discarding any shape chosen earlier.
        /// </summary>
        public static void SetDefaultGeometryShape(DMAClampGeometry dmaClamp)
        {
            dmaClamp.GeomShape = GetDefaultSampleShape(dmaClamp.GeomType);
        }

        /// <summary>
        /// Whether compliance is shown depends on both type and set. TensionFilmThick and
        /// TensionFilmThin hide it in both sets; ShearPokeBladeFilm hides it only in TensionFilm,
        /// so the same clamp type shows compliance in ShearPoke and hides it in TensionFilm.
        /// </summary>
        public static bool GetShowCompliance(DMAClampGeometry dmaClamp)
        {
            if (dmaClamp.GeomSet == SimpleStepGeomSet.TensionFilm)
            {
                return !(dmaClamp.GeomType == SimpleStepGeomType.TensionFilmThick
                                              || dmaClamp.GeomType == SimpleStepGeomType.ShearPokeBladeFilm
                                              || dmaClamp.GeomType == SimpleStepGeomType.TensionFilmThin);
            }
            else
            {
                return !(dmaClamp.GeomType == SimpleStepGeomType.TensionFilmThick
                         || dmaClamp.GeomType == SimpleStepGeomType.TensionFilmThin);
            }
        }

        /// <summary>
        /// Mass is shown for every type; the parameter is not read.
        /// </summary>
        public static bool GetShowMass(SimpleStepGeomType geomType)
        {
            return true;
        }


        /// <summary>
        /// Decides whether the zero offset field is shown. The film reference displacement check
        /// runs first and wins over the set-based lists below.
        /// </summary>
        public static bool GetShowZeroOffset(DMAClampGeometry dmaClamp)
        {
            SimpleStepGeomType clampType = dmaClamp.GeomType;
            // ShearPokeBladeFilm in ShearPoke returns false here, before the set is examined
            // further.
            if (GetShowFilmRefDisplacement(dmaClamp))
            {
                // For this geom Film thickness is derived from these parameter
                return false;
            }
            
            // In TensionFilm six types hide the offset, so only ShearRectangularFilm,
            // ShearPokeCylindricalFilm, ShearPokeCylindricalFluid and unlisted types show it.
            if (dmaClamp.GeomSet == SimpleStepGeomSet.TensionFilm)
            {
                return !(clampType == SimpleStepGeomType.ShearPokeBlade ||
                         clampType == SimpleStepGeomType.ThreePointBend ||
                         clampType == SimpleStepGeomType.ShearPokeRoundPlate ||
                         clampType == SimpleStepGeomType.TensionFilmThin ||
                         clampType == SimpleStepGeomType.TensionFilmThick ||
                         clampType == SimpleStepGeomType.ShearPokeBladeFilm
                       );
            }
            else
            {
                // In ShearPoke four types hide it; for example, TensionFilmThick shows the offset
                // here but not in TensionFilm.
                return !(clampType == SimpleStepGeomType.ShearPokeBlade ||
                     clampType == SimpleStepGeomType.ThreePointBend ||
                     clampType == SimpleStepGeomType.ShearPokeRoundPlate ||
                     clampType == SimpleStepGeomType.TensionFilmThin
                   );
            }
        }

        /// <summary>
        /// Film compliance is tied to ShearPokeBladeFilm alone, in either set, unlike
        /// GetShowCompliance which also reads the set.
        /// </summary>
        public static bool GetShowFilmCompliance(SimpleStepGeomType geomType)
        {
            return geomType == SimpleStepGeomType.ShearPokeBladeFilm;
        }

        /// <summary>
        /// True only for ShearPokeBladeFilm in the ShearPoke set; GetShowZeroOffset uses this to
        /// hide the zero offset for that combination.
        /// </summary>
        public static bool GetShowFilmRefDisplacement(DMAClampGeometry dmaClamp)
        {
            return dmaClamp.GeomType == SimpleStepGeomType.ShearPokeBladeFilm && dmaClamp.GeomSet == SimpleStepGeomSet.ShearPoke;
        }

        /// <summary>
        /// Poisson's ratio is shown for the four listed types only.
        /// </summary>
        public static bool GetShowPoissonsRatio(SimpleStepGeomType geomType)
        {
            switch (geomType)
            {
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ShearRectangularFilm:
                case SimpleStepGeomType.ShearPokeRoundPlate:
                case SimpleStepGeomType.ThreePointBend:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Chooses the localized label for the gap value by type: sample length, position, sample
        /// thickness, or sample gap for every other type, including TensionFilmThin and the fluid
        /// clamp.
        /// </summary>
        public static string GetGapName(DMAClampGeometry dmaClamp)
        {
            string id = null;

            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.ShearPokeBladeFilm:
                case SimpleStepGeomType.TensionFilmThick:
                    id = Resources.DMASampleLength;
                    break;
                case SimpleStepGeomType.ShearPokeBlade:
                case SimpleStepGeomType.ShearPokeRoundPlate:
                case SimpleStepGeomType.ThreePointBend:
                    id = Resources.DMAPosition;
                    break;
                case SimpleStepGeomType.ShearRectangularFilm:
                case SimpleStepGeomType.ShearPokeCylindricalFilm:
                    id = Resources.DMASampleThickness;
                    break;
                default:
                    id = Resources.DMASampleGap;
                    break;
                }

            return id;
        }


        /// <summary>
        /// Looks up a localized clamp name from the string resources using a key built from the set
        /// and the type's integer value.
        /// </summary>
        public static string GetClampName(DMAClampGeometry dmaClamp)
        {
            // Any set other than ShearPoke uses the submersion prefix.
            string name = dmaClamp.GeomSet == SimpleStepGeomSet.ShearPoke ? "DMAClampGeom_" : "DMAClampGeomSubmersion_";
            // The key depends on the enum's numeric value, so renumbering SimpleStepGeomType
            // changes which resource string is found.
            name += ((int)dmaClamp.GeomType).ToString();
            // ResourceManager.GetString returns null when no resource with that key exists, so a
            // type without a matching entry yields a null name.
            return Resources.ResourceManager.GetString(name);
        }

        /// <summary>
        /// Constant volume is allowed only for TensionFilmThick, ShearPokeBladeFilm and
        /// ShearRectangularFilm, regardless of set.
        /// </summary>
        public static bool CanUseConstVolume(DMAClampGeometry dmaClamp)
        {
            switch (dmaClamp.GeomType)
            {
                case SimpleStepGeomType.TensionFilmThick:
                case SimpleStepGeomType.ShearPokeBladeFilm:
                case SimpleStepGeomType.ShearRectangularFilm:
                    return true;
                default:
                    return false;
            }
        }


    }


}
