/*
 * Lists specimen shape kinds: Invalid is 0, the distinct shapes run from 1 to 40 in declaration
 * order, and the remaining members are aliases of those values or the fixed None value of 99.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData
{
    public enum ShapeTypeEnum
    {
        Invalid = 0,
        /// <summary>
        /// Values are implicit by position, so inserting a member before Shape3PointBend shifts
        /// every later number; for example, ThreePointBending is 5 and FourPointBending is 12.
        /// </summary>
        LinearTensionRectangular,
        LinearTensionCylindrical,
        CompressionRectangular,
        CompressionCylindrical,
        ThreePointBending,
        MixedClampedBendingSingle,
        MixedClampedBendingDual,
        ClampedBendingSingle,
        ClampedBendingDual,
        ShearSandwich,
        LapShear,
        FourPointBending,
        SpecialGeometry,
        UnknownGeometry,
        Rectangular,
        RectangularConstrainedAll,
        RectangularHoriz,
        RectangularVert,
        Cylindrical,
        CylindricalConstrainedAll,
        CylindricalHoriz,
        CylindricalVert,
        DualCantileverBending,
        Tensile,
        Shear,
        Axial,
        Torsion,
        TensionFilm,
        TensionFibers,
        TensionTorsionFilm,
        Compression,
        UnBending,
        LogarithmicDecre,
        SingleFilmMixed,
        DualFilmMixed,
        SingleCantilever,
        DualCantilever,
        ShapeCantilever,
        ShapeDualCantilever,
        Shape3PointBend,
        /// <summary>
        /// Other spellings of the bending and special shapes used by callers.
        /// </summary>
        ThreePointBend = ThreePointBending,
        FourPointBend = FourPointBending,
        FourPtBending = FourPointBending,
        Special = SpecialGeometry,
        ThreePtBend = ThreePointBending,
        DualCant = ClampedBendingDual,
        ShearSand = ShearSandwich,
        FourPtBend = FourPointBending,
        SpecialGeom = SpecialGeometry,
        /// <summary>
        /// 99 is set explicitly, which keeps None and NoSpecimen apart from the 0 to 40 run.
        /// </summary>
        None = 99,
        NoSpecimen = None

    }
}
