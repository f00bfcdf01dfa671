using System;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    /// <summary>
    /// Bitfield definitions for the various geometry parameters that may
    /// require variable processing.
    /// </summary>
    [Flags]
    public enum GeomMaskDef
    {
        None = 0,
        Length = 1,
        Width = 2,
        Thickness = 4,
        Diameter = 8,
        SpacerWidth = 16,
        StressConst = 32,
        StrainConst = 64,
        /// <summary>
        /// All also sets bit 7 (value 128), which has no named member.
        /// </summary>
        All = 0xFF
    };
}
